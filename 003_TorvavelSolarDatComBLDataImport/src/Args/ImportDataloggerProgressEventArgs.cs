using System;

namespace Torvavel.Solar.DatCom.BLDataImport.Args
{
    /// <summary>
    /// EventArgument for ImportDataloggerProgressEvent
    /// </summary>

    public class ImportDataloggerProgressEventArgs :
    System.EventArgs
    {
        private int _maxProgress;
        /// <summary>
        /// The Range for ImportDataloggerProgressEvent
        /// </summary>
        public int maxProgress
        {
            get { return _maxProgress; }
            set { _maxProgress = value; }
        }

        private int _progress;
        /// <summary>
        /// The current progress for ImportDataloggerProgressEvent
        /// </summary>
        public int progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        /// <summary>
        /// Neither value is checked, so progress may exceed maxProgress and either may be negative
        /// or zero.
        /// </summary>
        public ImportDataloggerProgressEventArgs(
        int _maxProgress, int _progress)
        {
            this._maxProgress = _maxProgress;
            this._progress = _progress;
        }
    }
}
