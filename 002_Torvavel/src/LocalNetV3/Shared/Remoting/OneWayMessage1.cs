/*
 * An empty serializable class with only a parameterless constructor and no state.
 */
using System;
using System.Runtime.Remoting.Lifetime;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
	[Serializable]
	public class OneWayMessage1
	{
		public OneWayMessage1()
		{
		}
	}
}
