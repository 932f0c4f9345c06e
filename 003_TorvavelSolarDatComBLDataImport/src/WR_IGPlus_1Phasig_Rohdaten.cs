/*
 * Decodes the raw fields of one single-phase inverter log entry into numbers; each property reads
 * fixed byte positions of the entry through the base class getVal on every access, so nothing is
 * cached between reads.
 */
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Converter;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    //Rohdatenstruktur für Wechselrichter_IGPlus_1phasig
    //Energy: Adresse 9-12 (Integer-32,LittleEndian,klappt Endian nicht!)
    //ACVoltage: Adresse 13-14 (Integer-16)
    //DCVoltage: Adresse 15-16 (Integer-16)
    //DCCurrent: Adresse 17-18 (Signed-Integer-16)
    //Temperature: Adresse 19 (Signed-Integer-8)
    public class WR_IGPlus_1Phasig_Rohdaten : BCBaseRohdaten {

        /// <summary>
        /// This constructor leaves m_Endian at its default value, and it is the one
        /// BCWRIGPlus1Phasig uses.
        /// </summary>
        public WR_IGPlus_1Phasig_Rohdaten (LogEntry logEntry) {
            m_LogEntry = logEntry;
        }
        /// <summary>
        /// Chains to the one-argument constructor first, then sets m_Endian.
        /// </summary>
        public WR_IGPlus_1Phasig_Rohdaten (LogEntry logEntry, bool endian) : this(logEntry) {
            m_Endian = endian;
        }

        public long Energy {
            // Energy is read from four positions, 9 to 12, while every other field uses two
            // positions or one.
            get { return(this.getVal (9, 10, 11, 12)); }
        }
        public long ACVoltage {
            get { return(this.getVal (13, 14, false)); }
        }
        public long DCVoltage {
            get { return(this.getVal (15, 16, false)); }
        }
        public long DCCurrent {
            get { return(this.getVal (17, 18, false)); }
        }
        public long Temperature {
            get { return(this.getVal (19, true)); }
        }
        public long LogDuration {
            // Positions 7-8 hold the interval that Kanal_Leistung divides Energy by and that every
            // detail value carries as an int.
            get { return(this.getVal (7, 8, false)); }
        }

        public override string ToString () {
            return string.Format("Energy {0} ACVoltage {1} DCVoltage {2} DCCurrent {3} Temperature {4} Duration{5}", Energy, ACVoltage, DCVoltage, DCCurrent, Temperature, LogDuration);
        }                            
    }
}
