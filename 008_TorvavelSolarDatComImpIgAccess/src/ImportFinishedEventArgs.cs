/*
 * Packages the summary of a finished import for event handlers: elapsed time, a system number and
 * name, a status code and a count of imported records. All values come from the single
 * constructor, and each property can still be overwritten afterwards.
 */
using System;

namespace Torvavel.Solar.DatCom.ImpIgAccess
{
    public class ImportFinishedEventArgs : EventArgs
    {
        private TimeSpan _impLength;
        private Int32 _systemID;
        /// <summary>
        /// Unsigned, so the record count can never be negative.
        /// </summary>
        private UInt32 _importedDataRecords;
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
  
        public System.TimeSpan impLength
        {
            get { return _impLength; }
            set { _impLength = value; }
        }

        public Int32 systemID
        {
            get { return _systemID; }
            set { _systemID = value; }
        }

        public UInt32 importedDataRecords
        {
            get { return _importedDataRecords; }
            set { _importedDataRecords = value; }
        }

        /// <summary>
        /// Copies each argument unchanged and checks none of them, so sysName may be null.
        /// </summary>
        public ImportFinishedEventArgs(System.TimeSpan _impLength, Int32 _systemID, UInt32 _importedDataRecords, int _status, string _sysName)//constructor
        {
            this._impLength = _impLength;
            this._systemID = _systemID;
            this._importedDataRecords = _importedDataRecords;
            this._status = _status;
            this._sysName = _sysName;

        }

    }
}
