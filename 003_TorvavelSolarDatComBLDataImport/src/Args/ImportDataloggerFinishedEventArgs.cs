using System;

namespace Torvavel.Solar.DatCom.BLDataImport.Args
{
    /// <summary>
    /// EventArgument for ImportDatalogger
    /// </summary>

    public class ImportDataloggerFinishedEventArgs :
    System.EventArgs
    {
        private bool _success;

        /// <summary>
        /// Whether the import succeeded for ImportDataloggerFinishedEvent
        /// </summary>
        public bool success
        {
            get { return _success; }
            set { _success = value; }
        }

        private DateTime _startDateTime;
        /// <summary>
        /// The startDateTime for ImportDataloggerFinishedEvent
        /// </summary>
        public DateTime startDateTime
        {
            get { return _startDateTime; }
            set { _startDateTime = value; }
        }

        private DateTime _endDateTime;
        /// <summary>
        /// The endDateTime for ImportDataloggerFinishedEvent
        /// </summary>
        public DateTime endDateTime
        {
            get { return _endDateTime; }
            set { _endDateTime = value; }
        }

        private string _errorMessage;
        /// <summary>
        /// Message about Success - attribute errorMessage
        /// </summary>
        public string errorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        /// <summary>
        /// errorMessage starts as an empty string rather than null, so handlers can read it without
        /// a null check when success is true.
        /// </summary>
        public ImportDataloggerFinishedEventArgs(
        System.DateTime _startDateTime, System.DateTime _endDateTime, bool _success)
        {
            this._startDateTime = _startDateTime;
            this._endDateTime = _endDateTime;
            this._success = _success;
            this.errorMessage = "";
        }
    }
}
