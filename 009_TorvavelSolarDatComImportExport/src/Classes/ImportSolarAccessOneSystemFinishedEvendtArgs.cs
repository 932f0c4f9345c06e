/*
 * Event data that reports which row index finished importing; the constructor sets it, and
 * rowIndex reads or changes it.
 */
using System;

namespace Torvavel.Solar.DatCom.ImportExport.Classes
{
    public class ImportSolarAccessOneSystemFinishedEvendtArgs : EventArgs
    {
        private int _rowIndex;

        public int rowIndex
        {
            get { return _rowIndex; }
            set { _rowIndex = value; }
        }

        public ImportSolarAccessOneSystemFinishedEvendtArgs(int _rowIndex)
        {
            this._rowIndex = _rowIndex;
        }
    }
}
