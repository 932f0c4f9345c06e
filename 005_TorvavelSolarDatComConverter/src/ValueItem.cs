using System;

namespace Torvavel.Solar.DatCom.Converter
{
    /// <summary>
    /// Positions in LogEntry.Values that mean the same for every device (see LogDataReader).
    /// </summary>
    public class ValueItem
    {
        /// <summary>
        /// The record kind byte: 0x20 data, 0x40 error, 0x80 validity error; its low five bits
        /// are the logging interval in minutes.
        /// </summary>
        public const int Indication = 4;
    }
}
