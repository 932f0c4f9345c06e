/*
 * Unzip progress event data with a maximum and a current count, both passed to the constructor and
 * readable or writable afterwards.
 */
using System;

namespace Torvavel.Solar.DatCom.ImportExport.Classes
{
    public class UnzipFilesProgressEventArgs : System.EventArgs
    {
        private int _maxProgress;

        public int maxProgress
        {
            get { return _maxProgress; }
            set { _maxProgress = value; }
        }
        private int _progress;

        public int progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        /// <summary>
        /// Stores both values as given, without checking that progress lies between 0 and
        /// maxProgress.
        /// </summary>
        public UnzipFilesProgressEventArgs(int _maxProgress,int _progress)
        {
            this._maxProgress = _maxProgress;
            this._progress = _progress;
        }
    }
}
