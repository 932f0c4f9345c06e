using System;

namespace Torvavel.Solar.DatCom.ImportExport.Classes
{
    /// <summary>
    /// Reports the outcome of a whole export: true once the final archive is written, false on
    /// any failure or cancellation.
    /// </summary>
    public class ExportSolarAccessEndedEventArgs : EventArgs
    {
        private bool _success;

        public bool success
        {
            get { return _success; }
            set { _success = value; }
        }

        public ExportSolarAccessEndedEventArgs(bool _success)
        {
            this._success = _success;
        }
    }
}
