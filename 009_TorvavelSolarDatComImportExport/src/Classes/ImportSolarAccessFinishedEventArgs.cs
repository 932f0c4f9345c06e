/*
 * Carries an import run's result to event handlers: a success flag, an optional error message and
 * system IDs, each readable and writable through a property.
 */
using System;

namespace Torvavel.Solar.DatCom.ImportExport.Classes
{
    public class ImportSolarAccessFinishedEventArgs:EventArgs
    {
        
        private bool _success;
        /// <summary>
        /// Stays null unless a caller assigns systemIDs, since neither constructor sets it.
        /// </summary>
        private int[] _systemIDs;
        private string _errorText;
        public string errorText
        {
            get { return _errorText; }
            set { _errorText = value; }
        }

        public int[] systemIDs
        {
            get { return _systemIDs; }
            set { _systemIDs = value; }
        }

        public bool success
        {
            get { return _success; }
            set { _success = value; }
        }

        public ImportSolarAccessFinishedEventArgs(bool _success)
        {
            this._success = _success;
            // Going through the property leaves errorText as an empty string rather than null.
            this.errorText = "";
        }

        public ImportSolarAccessFinishedEventArgs(bool _success,string _errorText)
        {
            this._success = _success;
            this._errorText = _errorText;
        }
    }
}
