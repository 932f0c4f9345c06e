using System;

namespace Torvavel.Solar.DatCom.ImportExport.Classes
{
    /// <summary>
    /// One plant of an unpacked archive as chosen in frmImportSolarAccessDatas: its name, whether
    /// it is appended to the existing plant SysID (otherwise SysID is -1 and a new plant is
    /// created), the folder holding its .soa files and its row in the grid.
    /// </summary>
    public class ExtendedAppendSystem
    {
        private string _sysName;
        private bool _append;
        private int _sysID;
        private string _pathToTheBinFiles;
        private int _dataGridRowIndex;

        public string SysName
        {
            get { return _sysName; }
            set { _sysName = value; }
        }

        public bool Append
        {
            get { return _append; }
            set { _append = value; }
        }

        public int SysID
        {
            get { return _sysID; }
            set { _sysID = value; }
        }

        public string PathToTheBinFiles
        {
            get { return _pathToTheBinFiles; }
            set { _pathToTheBinFiles = value; }
        }

        public int DataGridRowIndex
        {
            get { return _dataGridRowIndex; }
            set { _dataGridRowIndex = value; }
        }

        public ExtendedAppendSystem(string sysName, bool append, int sysID, string pathToTheBinFiles, int rowIndex)
        {
            this._sysName = sysName;
            this._append = append;
            this._sysID = sysID;
            this._pathToTheBinFiles = pathToTheBinFiles;
            this._dataGridRowIndex = rowIndex;
        }
    }
}
