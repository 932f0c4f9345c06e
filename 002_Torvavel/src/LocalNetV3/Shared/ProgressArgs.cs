/*
 * Serializable event data carrying a single progress value as a double.
 */
using System;

namespace Torvavel.LocalNetV3.Shared
{
	[Serializable]
	public class ProgressArgs : EventArgs
	{
		public double Progress;

		public ProgressArgs(double progress)
		{
			Progress = progress;
		}
	}
}
