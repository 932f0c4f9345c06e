/*
 * Reports import progress to event handlers as a current value against a maximum, along with a
 * status code and a system name. It can also name the device, channel and year being processed.
 * The two constructors differ only in whether those three labels are filled.
 */
using System;


namespace Torvavel.Solar.DatCom.ImpIgAccess
{
    public class ImportProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Nothing ties progress to maxProgress. A maxProgress of zero is stored as given, so a
        /// handler that computes a percentage must guard against division by zero.
        /// </summary>
        private int _maxProgress;
        private int _progress;
        private string _deviceName;
        private string _channelName;
        /// <summary>
        /// The year is stored as text, so its format is whatever the caller passes in.
        /// </summary>
        private string _year;
        private int _status;
        private string _sysName;

        public int status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string sysName
        {
            get { return _sysName; }
            set { _sysName = value; }
        }

        public string year
        {
            get { return _year; }
            set { _year = value; }
        }

        public int maxProgress
        {
            get { return _maxProgress; }
            set { _maxProgress = value; }
        }

        public int progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        public string deviceName
        {
            get { return _deviceName; }
            set { _deviceName = value; }
        }

        public string channelName
        {
            get { return _channelName; }
            set { _channelName = value; }
        }

        /// <summary>
        /// Leaves deviceName, channelName and year null, so handlers must check them before use.
        /// </summary>
        public ImportProgressEventArgs(int _maxProgress, int _progress, int _status, string _sysName)
        {
            this._maxProgress = _maxProgress;
            this._progress = _progress;
            this._status = _status;
            this._sysName = _sysName;
        }
        public ImportProgressEventArgs(int _maxProgress, int _progress, string _deviceName, string _channelName, string _year, int _status, string _sysName)
        {
            this._maxProgress = _maxProgress;
            this._progress = _progress;
            this._deviceName = _deviceName;
            this._channelName = _channelName;
            this._year = _year;
            this._status = _status;
            this._sysName = _sysName;
        }



    }
}
