/*
 * Event data carrying one system name, set by the constructor and later readable or replaceable
 * through sysName.
 */
using System;

namespace Torvavel.Solar.DatCom.ImportExport.Classes
{
    public class ExportSolarAccessOneSystemFinishedEventArgs : EventArgs
    {
        #region Variables
        private String _sysName;
        #endregion

        #region Properties
        public String sysName
        {
            get { return _sysName; }
            set
            {
                _sysName = value;
            }
        }
        #endregion

        #region Constructors
        public ExportSolarAccessOneSystemFinishedEventArgs(string _sysName)
        {
            // The parameter shadows the field, so "this." is needed to reach the field.
            this._sysName = _sysName;
        }
        #endregion
    }
}
