/*
 * Event data reporting a progress value against a maximum, an integer status, a system name and a
 * preparatory-stage flag, each exposed as a plain read-write property. Values are stored exactly
 * as given, with no check that progress lies within maxProgress.
 */
using System;

namespace Torvavel.Solar.DatCom.ImportExport.Classes
{
    public class ExportSolarAccessProgressEventArgs : EventArgs
    {
        #region Variables
        private int _maxProgress;
        private int _progress;
        private int _status;
        private String _sysName;
        /// <summary>
        /// Not set by the constructor, so it stays false until the preparatoryStage setter is
        /// called.
        /// </summary>
        private bool _preparatoryStage;
        #endregion

        #region Properties
        public bool preparatoryStage
        {
            get { return _preparatoryStage; }
            set
            {
               _preparatoryStage = value;
            }
        }
        public int status
        {
            get { return _status; }
            set
            {
                _status = value;
            }
        }
        public String sysName
        {
            get { return _sysName; }
            set
            {
                _sysName = value;
            }
        }
        public int maxProgress
        {
            get { return _maxProgress; }
            set
            {
                _maxProgress = value;
            }
        }
        public int progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
            }
        }
        #endregion

        #region Constructors
        public ExportSolarAccessProgressEventArgs(int _maxProgress, int _progress, int _status, string _sysName)
        {
            // Each parameter shadows its field, so "this." directs the assignment to the field.
            this._maxProgress = _maxProgress;
            this._progress = _progress;
            this._status = _status;
            this._sysName = _sysName;
        }
        #endregion
    }
}
