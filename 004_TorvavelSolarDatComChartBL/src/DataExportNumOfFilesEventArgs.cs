/*
 * Gives event handlers a total file count and the number of the current file. Both can change
 * after construction, and no range or starting index is enforced.
 */
using System;

namespace Torvavel.Solar.DatCom.ChartBL
{
    public class DataExportNumOfFilesEventArgs: EventArgs
    {
        private int m_numOfFiles;
        private int m_actualFile;

        public int NumOfFiles
        {
            get { return m_numOfFiles; }
            set { m_numOfFiles = value; }
        }
        public int ActualFile
        {
            get { return m_actualFile; }
            set { m_actualFile = value; }
        }

        public DataExportNumOfFilesEventArgs(int numOfFiles, int actualFile)
        {
            m_numOfFiles = numOfFiles;
            m_actualFile = actualFile;
        }
    }
}
