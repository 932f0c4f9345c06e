using System;

namespace Torvavel.Solar.DatCom.ImportExport.Classes
{
    /// <summary>
    /// Raised by DeleteSystem once a plant, or the chosen part of it, has been deleted, or the delete failed.
    /// </summary>
    public class DeleteSystemFinishedEventArgs : EventArgs
    {
        private bool _success;

        public bool success
        {
            get { return _success; }
            set { _success = value; }
        }

        public DeleteSystemFinishedEventArgs(bool _success)
        {
            this._success = _success;
        }
    }
}
