/*
 * Carries a progress value and its maximum to export-progress handlers. Both are fixed by the
 * constructor, since the lower-case properties only read them.
 */
using System;

namespace Torvavel.Solar.DatCom.ChartBL
{
    public class DataExportProgressEventArgs : EventArgs
    {
        private int _maxProgress;
        private int _progress;

        public int maxProgress
        {
            get { return _maxProgress; }
        }
        public int progress
        {
            get { return _progress; }
        }

        public DataExportProgressEventArgs(int _maxProgress, int _progress)
        {
            this._maxProgress = _maxProgress;
            this._progress = _progress;
        }
    }
}
