/*
 * Carries the results of a finished stream conversion to event handlers: the header list, the
 * value table, the dataset, a success flag and the log text. After construction, only success and
 * logFile can be replaced.
 */
using System;
using System.Collections;
using Torvavel.Solar.DatCom.Converter.Common;
using System.Text;

namespace Torvavel.Solar.DatCom.Converter.Args
{
	/// <summary>
	/// Summary description for StreamConverterFinishedEventArgs.
	/// </summary>
	public class StreamConverterFinishedEventArgs : EventArgs
	{
		private ArrayList _header;
		private Hashtable _values;
		private LogFileDataset _LogFileDataset;
		private bool _success;
		private StringBuilder _logFile;

		public StringBuilder logFile
		{
			set 
			{
				this._logFile = value; 
			}
			get 
			{
				return _logFile; 
			}
		}

		public bool success
		{
			set 
			{
				this._success = value; 
			}
			get 
			{
				return _success; 
			}
		}

		public ArrayList Header
		{
			get
			{
				return _header;
			}
		}

		public Hashtable Values
		{
			get
			{
				return _values;
			}
		}

		public LogFileDataset ValuesDataset
		{
			get
			{
				return _LogFileDataset;
			}
		}

		/// <summary>
		/// Keeps the passed objects by reference, so any later change the caller makes to them
		/// shows through Header, Values and ValuesDataset.
		/// </summary>
		public StreamConverterFinishedEventArgs(ArrayList _header, Hashtable _values, LogFileDataset _LogFileDataset, bool _success, StringBuilder _logFile)
		{
			this._header = _header;
			this._values = _values;
			this._LogFileDataset = _LogFileDataset;
			this._success = _success;
			this._logFile = _logFile;
		}

		/// <summary>
		/// Header and Values start empty, while ValuesDataset and logFile stay null and success
		/// stays false.
		/// </summary>
		public StreamConverterFinishedEventArgs()
		{
			_header = new ArrayList();
			_values = new Hashtable();
		}
	}
}
