/*
 * Event data that holds only whether an unzip operation succeeded; the constructor sets the flag,
 * and handlers read it through success.
 */
using System;

namespace Torvavel.Solar.DatCom.ImportExport.Classes
{
    public class UnzipFilesFinishedEventArgs : System.EventArgs
    {
        private bool _success;

        public bool success
        {
            get { return _success; }
            set { _success = value; }
        }

        public UnzipFilesFinishedEventArgs(bool _success)
        {
            this._success = _success;
        }
    }
}
