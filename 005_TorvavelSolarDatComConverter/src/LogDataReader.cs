using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Torvavel.Solar.DatCom.Converter.Common;

namespace Torvavel.Solar.DatCom.Converter
{
    /// <summary>
    /// Splits the hex dump of a datalogger's flash into its header and its dated device entries.
    /// </summary>
    /// <remarks>
    /// THE FLASH LAYOUT (what a datalogger, or its stand-in, delivers as one download):
    ///
    /// Dump: StreamConverter writes one line per sector, "0000:   AA BB CC ", lines joined by
    /// "\r\n"; the label is the sector number (decimal), each byte two upper-case hex digits and a
    /// space. Blank lines are ignored, so a dump saved to a file reads the same.
    ///
    /// Sector 0, the header (Header[0]: its bytes as text, Header[1]: List&lt;string&gt; of them):
    ///   [0]      format version, 01 (not read)      [1]      00 (not read)
    ///   [2..3]   sector size in bytes, big-endian (StreamConverter cuts the dump by it; at least 17)
    ///   [4..12]  reserved, 00
    ///   [13]     datalogger unit number
    ///   [14..16] datalogger serial number, big-endian
    ///   The logger ID is "unit.serial" in decimal: unit 05, serial 01 02 03 give "5.66051".
    ///
    /// From sector 1 on, the sectors are one byte stream of records laid back to back; a record
    /// may run on into the next sector. Every record starts with
    ///   [0] its length in bytes, [0] included      [1] node type, 00 for a clock record
    /// A length byte of FF (erased flash) or below 3 ends the log, and so does the end of the dump
    /// (a record cut off by it is dropped).
    ///
    /// Clock record, 8 bytes: 08 00 YY MM DD hh mm ss (year 2000 + YY). It dates every device
    /// record after it, up to the next clock record; device records before the first clock
    /// record have no date and are skipped.
    ///
    /// Device record: becomes one LogEntry, Values[i] = byte i as hex text.
    ///   [0] length   [1] node type   [2] device type   [3] reserved, 00
    ///   [4] record kind (ValueItem.Indication): 20 data, 40 error; the low five bits are the
    ///       logging interval in minutes, e.g. 25 = data, logged every 5 minutes
    ///   [5] data: status; low six bits 01 valid, 0A manual standby, 0B start-up; bit 80 marks a
    ///       validity error (the sensor card decoder skips such a record)
    ///       error: flags 01 kind, 02 type, 04 send message, 40 inverter special, 80 extended
    ///   from [6] on as the device's decoder in 003 reads it (multi-byte values big-endian):
    ///   error record of any device, 8 bytes: [6] group (high nibble sub device, low nibble
    ///       class; string control: its number) [7] error number
    ///   inverter (BCWRStandard), 19 bytes: [6-7] duration s, [8-11] energy, [12-13] AC volt,
    ///       [14-15] DC volt, [16-17] DC current, [18] temperature (signed)
    ///   IG Plus and central inverters (BCWRIGPlus1/2/3Phasig, BCWRZentral): [6] reserved,
    ///       [7-8] duration s, [9-12] energy, then their phase values from [13] on (20, 26, 32
    ///       and 33 bytes in all)
    ///   sensor card (BCSCStandard): [6-7] duration s, [8] channel mask, then 4 bytes per
    ///       channel bit set, lowest bit first: value (2 bytes), unit id, exponent
    ///
    /// Results: Values maps "NNDD" (node type and device type, hex) to a SortedList of that
    /// device's entries by LogDate (a second entry at the same time is left out there, not in the
    /// data set); ValuesDataset holds every entry (LogEntry), one row per device with the time of
    /// its first entry (Devices) and one per logged day (LogDay). FilePosition is the byte offset
    /// of the entry in the flash as hex text, at least four digits.
    /// </remarks>
    public class LogDataReader : IConverter
    {
        private static readonly log4net.ILog log =
                       log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const int CLOCK_NODETYPE = 0x00;
        private const int CLOCK_LENGTH = 8;

        private ArrayList m_Header = new ArrayList();
        private Hashtable m_Values = new Hashtable();
        private LogFileDataset m_ValuesDataset = new LogFileDataset();

        public LogDataReader(string hexDump)
        {
            // bytes of the sectors from 1 on, in order, and where each of them lies in the flash
            List<byte> stream = new List<byte>();
            List<int> offsets = new List<int>();
            int sectorSize = 0;

            foreach (string line in hexDump.Split('\n'))
            {
                int colon = line.IndexOf(':');
                if (colon < 0)
                {
                    continue;
                }
                int sector = int.Parse(line.Substring(0, colon).Trim());
                string[] bytes = line.Substring(colon + 1).Split(new char[] { ' ', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries);

                if (sector == 0)
                {
                    List<string> headerBytes = new List<string>(bytes);
                    m_Header.Add(string.Join(" ", bytes));
                    m_Header.Add(headerBytes);
                    sectorSize = Convert.ToInt32(headerBytes[2] + headerBytes[3], 16);
                    continue;
                }
                for (int i = 0; i < bytes.Length; i++)
                {
                    stream.Add(Convert.ToByte(bytes[i], 16));
                    offsets.Add(sector * sectorSize + i);
                }
            }

            ReadRecords(stream, offsets);

            if (log.IsInfoEnabled) log.Info(string.Format("Log gelesen: {0} Einträge, {1} Geräte, {2} Tage",
                m_ValuesDataset.LogEntry.Count, m_ValuesDataset.Devices.Count, m_ValuesDataset.LogDay.Count));
        }

        private void ReadRecords(List<byte> stream, List<int> offsets)
        {
            bool dated = false;
            DateTime logDate = DateTime.MinValue;
            int pos = 0;

            while (pos < stream.Count)
            {
                int length = stream[pos];
                if (length < 3 || length == 0xFF || pos + length > stream.Count)
                {
                    break;
                }

                if (stream[pos + 1] == CLOCK_NODETYPE)
                {
                    if (length >= CLOCK_LENGTH)
                    {
                        logDate = new DateTime(2000 + stream[pos + 2], stream[pos + 3], stream[pos + 4],
                                               stream[pos + 5], stream[pos + 6], stream[pos + 7]);
                        dated = true;
                    }
                }
                else if (dated)
                {
                    AddEntry(stream, pos, length, offsets[pos], logDate);
                }
                else
                {
                    log.Warn(string.Format("Eintrag ohne Datum übersprungen bei {0:X4}", offsets[pos]));
                }
                pos += length;
            }
        }

        private void AddEntry(List<byte> stream, int pos, int length, int filePosition, DateTime logDate)
        {
            LogEntry entry = new LogEntry();
            entry.Values = new string[length];
            for (int i = 0; i < length; i++)
            {
                entry.Values[i] = string.Format("{0:X2}", stream[pos + i]);
            }
            entry.NodeType = entry.Values[1];
            entry.DeviceType = entry.Values[2];
            entry.FilePosition = string.Format("{0:X4}", filePosition);
            entry.LogDate = logDate;
            entry.Row = string.Join(" ", entry.Values);

            string key = entry.NodeType + entry.DeviceType;
            SortedList deviceEntries = (SortedList)m_Values[key];
            if (deviceEntries == null)
            {
                deviceEntries = new SortedList();
                m_Values.Add(key, deviceEntries);
            }
            if (!deviceEntries.ContainsKey(logDate))
            {
                deviceEntries.Add(logDate, entry);
            }

            LogFileDataset.DevicesRow device = m_ValuesDataset.Devices.FindByNodeTypeDeviceType(entry.NodeType, entry.DeviceType);
            if (device == null)
            {
                m_ValuesDataset.Devices.AddDevicesRow(entry.NodeType, entry.DeviceType, logDate);
            }
            else if (logDate < device.StartDate)
            {
                device.StartDate = logDate;
            }

            if (m_ValuesDataset.LogDay.FindByDate(logDate.Date) == null)
            {
                m_ValuesDataset.LogDay.AddLogDayRow(logDate.Date);
            }

            m_ValuesDataset.LogEntry.AddLogEntryRow(logDate.Date, entry.DeviceType, entry.NodeType, entry.FilePosition, entry.Values, logDate);
        }

        public ArrayList Header
        {
            get { return m_Header; }
        }

        public Hashtable Values
        {
            get { return m_Values; }
        }

        public LogFileDataset ValuesDataset
        {
            get { return m_ValuesDataset; }
        }

        /// <summary>
        /// Empties the results; callers that still hold them see them empty too.
        /// </summary>
        public void Close()
        {
            m_Header.Clear();
            m_Values.Clear();
            m_ValuesDataset.Clear();
        }
    }
}
