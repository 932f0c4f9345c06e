/*
 * Carries the GemBox workbooks from a data export to export-finished handlers, along with a
 * one-file flag and optional channel names. All three can be reassigned after construction.
 */
using System;
using System.Collections.Generic;
using GemBox.Spreadsheet;

namespace Torvavel.Solar.DatCom.ChartBL
{
    public class DataExportFinishedEventArgs : EventArgs
    {
        private List<ExcelFile> m_excelFiles;
        private bool m_oneFile;
        private List<string> m_channelName;
        public bool OneFile
        {
            get { return m_oneFile; }
            set { m_oneFile = value; }
        }
        public List<string> ChannelName
        {
            get { return m_channelName; }
            set { m_channelName = value; }
        }
        public List<ExcelFile> ExcelFiles
        {
            get { return m_excelFiles; }
            set { m_excelFiles = value; }
        }

        /// <summary>
        /// Starts with OneFile true and ChannelName null; the list passed in is stored by
        /// reference, so later changes to it show through ExcelFiles.
        /// </summary>
        public DataExportFinishedEventArgs(List<ExcelFile> m_excelFiles)
        {
            this.m_excelFiles = m_excelFiles;
            m_channelName = null;
            m_oneFile = true;
        }       
    }
}
