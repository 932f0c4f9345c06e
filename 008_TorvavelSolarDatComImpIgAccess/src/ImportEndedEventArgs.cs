/*
 * Carries the outcome of an import to event handlers as a success flag and a path. Both values can
 * be changed after construction.
 */
using System;

namespace Torvavel.Solar.DatCom.ImpIgAccess
{
    public class ImportEndedEventArgs : EventArgs
    {
        private bool _success;
        private string _path;
        public string path
        {
            get { return _path; }
            set { _path = value; }
        }

        public bool success
        {
            get { return _success; }
            set { _success = value; }
        }

public ImportEndedEventArgs(bool _success)
{
    this._success = _success;
    // The path defaults to an empty string rather than null, so handlers can read it without a
    // null check.
    this._path = "";
}

public ImportEndedEventArgs(bool _success, string _path)
{
    this._success = _success;
    this._path = _path;
}

    }
}
