/*
 * Reports conversion progress to event handlers as a current step out of a maximum. Both values
 * are stored exactly as given, with no range check between them.
 */
using System;

namespace Torvavel.Solar.DatCom.Converter.Args
{
	/// <summary>
	/// Summary description for StreamConverterProgressEventArgs.
	/// </summary>
	public class StreamConverterProgressEventArgs : EventArgs
	{
		private int _maxProgress;
		private int _progress;

		public int maxProgress
		{
			set 
			{
				this._maxProgress = value; 
			}
			get 
			{
				return _maxProgress; 
			}
		}

		public int progress
		{
			set 
			{
				this._progress = value; 
			}
			get 
			{
				return _progress; 
			}
		}

		public StreamConverterProgressEventArgs(int _maxProgress, int _progress)
		{
			this._maxProgress = _maxProgress;
			this._progress = _progress;
		}
	}
}
