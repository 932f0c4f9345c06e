/*
 * Serializable pair of a process name and a 16-bit flag, displayed by name.
 */
using System;

namespace Torvavel.LocalNetV3.Shared
{
	[Serializable]
	public class ProcessFlag
	{
		public string Process;
		public ushort Flag;

		public override string ToString()
		{
			return Process;
		}
	}
}
