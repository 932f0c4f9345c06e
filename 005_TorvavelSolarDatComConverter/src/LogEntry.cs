using System;

namespace Torvavel.Solar.DatCom.Converter
{
    /// <summary>
    /// One device entry of a converted log (layout in LogDataReader). Values holds the entry's
    /// bytes as two-digit hex text, Values[0] being its length byte; NodeType and DeviceType are
    /// Values[1] and Values[2]; LogDate is the time of the clock record before it; FilePosition is
    /// the entry's byte offset in the flash as hex text (e.g. "0210"); Row is the entry as it
    /// stands in the dump, or empty when the entry was copied from a LogFileDataset row.
    /// </summary>
    public class LogEntry
    {
        private string[] m_Values = new string[0];
        private string m_DeviceType = "";
        private string m_NodeType = "";
        private string m_FilePosition = "";
        private DateTime m_LogDate;
        private string m_Row = "";

        public string[] Values
        {
            get { return m_Values; }
            set { m_Values = value; }
        }

        public string DeviceType
        {
            get { return m_DeviceType; }
            set { m_DeviceType = value; }
        }

        public string NodeType
        {
            get { return m_NodeType; }
            set { m_NodeType = value; }
        }

        public string FilePosition
        {
            get { return m_FilePosition; }
            set { m_FilePosition = value; }
        }

        public DateTime LogDate
        {
            get { return m_LogDate; }
            set { m_LogDate = value; }
        }

        public string Row
        {
            get { return m_Row; }
            set { m_Row = value; }
        }

        public override string ToString()
        {
            return string.Format("Pos {0} <{1}> NT {2} DT {3}: {4}", m_FilePosition, m_LogDate, m_NodeType, m_DeviceType, string.Join(" ", m_Values));
        }
    }
}
