using System;
using System.Collections;
using System.IO;
using Torvavel.Solar.DatCom.Converter.Common;

namespace Torvavel.Solar.DatCom.Converter
{
    /// <summary>
    /// Converts a log that was saved to a file (the Logfile.txt a download writes: the dump of
    /// StreamConverter, layout in LogDataReader) instead of one that comes from the datalogger.
    /// The file is read and parsed in the constructor; a file that cannot be read throws there.
    /// </summary>
    public class FileConverter : IConverter
    {
        private readonly LogDataReader m_DataReader;

        public FileConverter(FileInfo logfile)
        {
            m_DataReader = new LogDataReader(File.ReadAllText(logfile.FullName));
        }

        public ArrayList Header
        {
            get { return m_DataReader.Header; }
        }

        public Hashtable Values
        {
            get { return m_DataReader.Values; }
        }

        public LogFileDataset ValuesDataset
        {
            get { return m_DataReader.ValuesDataset; }
        }
    }
}
