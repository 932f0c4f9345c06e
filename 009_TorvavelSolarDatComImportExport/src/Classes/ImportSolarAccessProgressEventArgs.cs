/*
 * Progress event data for an import: a maximum, a current value and, optionally, a path and a row
 * index. The three constructors fill fewer fields in turn, and any field not passed keeps its
 * default of 0 for ints or null for path.
 */
using System;

namespace Torvavel.Solar.DatCom.ImportExport.Classes
{
    public class ImportSolarAccessProgressEventArgs : EventArgs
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
        private string _path;

        public string path
        {
            get { return _path; }
            set { _path = value; }
        }
        private int _rowIndex;

        public int rowIndex
        {
            get { return _rowIndex; }
            set { _rowIndex = value; }
        }

        /// <summary>
        /// Fills every field, so the report is tied to one path and one row.
        /// </summary>
        public ImportSolarAccessProgressEventArgs(int _maxProgress, int _progress,string _path,int _rowIndex)
        {
            this._maxProgress = _maxProgress;
            this._progress = _progress;
            this._path = _path;
            this._rowIndex = _rowIndex;

        }

        /// <summary>
        /// Leaves rowIndex at 0, the same value a report for row 0 carries.
        /// </summary>
        public ImportSolarAccessProgressEventArgs(int _maxProgress, int _progress, string _path)
        {
            this._maxProgress = _maxProgress;
            this._progress = _progress;
            this._path = _path;
            

        }

        /// <summary>
        /// Leaves path null and rowIndex 0.
        /// </summary>
        public ImportSolarAccessProgressEventArgs(int _maxProgress, int _progress)
        {
            this._maxProgress = _maxProgress;
            this._progress = _progress;
        }
    }
}
