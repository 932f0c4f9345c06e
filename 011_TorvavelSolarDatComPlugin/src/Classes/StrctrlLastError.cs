/*
 * Holds one sensor element's last-error record for display: a timestamp, a median, five channel
 * values and five percentage deviations. The full constructor takes raw readings and scales them
 * into display values, dividing the median by 1000, the channels by 100 and the deviations by 10,
 * while the setters store whatever they get without scaling. Each ...ToString property reads the
 * scaled value, looks up a unit from the embedded DataUnits.xml resource through DataUnitFactory
 * and formats "value unit". Any failure while loading the resource, finding the unit or formatting
 * yields an empty string instead of an exception, so a GUI can bind to these properties directly.
 */
using System;

using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.Plugin.Classes
{
    /// <summary>
    /// Bildet die vom Sensorelement ausgelesenen Daten in einer übersichtlichen Klasse ab, die direkt über die ToString-Properties in eine GUI übertragen werden kann.
    /// </summary>

    [Serializable()]
    public class StrctrlLastError
    {
        #region Deklarationen

        /// <summary>
        /// Readonly, so only the full constructor can set it; the parameterless constructor leaves
        /// it at 0, and SubNT has no setter.
        /// </summary>
        private readonly byte m_subNT;
        /// <summary>
        /// Stored without conversion; the parameterless constructor leaves it at default(DateTime).
        /// </summary>
        private DateTime m_lastError;
        /// <summary>
        /// Held in display units, already divided by 1000 when set through the full constructor.
        /// </summary>
        private double m_median;
        /// <summary>
        /// The channel fields hold display values, already divided by 100 when set through the full
        /// constructor.
        /// </summary>
        private double m_channel1;
        private double m_channel2;
        private double m_channel3;
        private double m_channel4;
        private double m_channel5;
        /// <summary>
        /// The deviation fields hold display values, already divided by 10 when set through the
        /// full constructor.
        /// </summary>
        private double m_percDevianceChannel1;
        private double m_percDevianceChannel2;
        private double m_percDevianceChannel3;
        private double m_percDevianceChannel4;
        private double m_percDevianceChannel5;

        #endregion

        #region Properties


        public byte SubNT
        {
            get { return m_subNT; }
        }


        public DateTime LastError
        {
            get { return m_lastError; }
            set { m_lastError = value; }
        }


        public double Median
        {
            get { return m_median; }
            // Like every setter here, this writes the value as given and applies none of the
            // constructor's scaling, so callers must pass display values.
            set { m_median = value; }
        }


        public double Channel1
        {
            get { return m_channel1; }
            set { m_channel1 = value; }
        }


        public double Channel2
        {
            get { return m_channel2; }
            set { m_channel2 = value; }
        }


        public double Channel3
        {
            get { return m_channel3; }
            set { m_channel3 = value; }
        }


        public double Channel4
        {
            get { return m_channel4; }
            set { m_channel4 = value; }
        }


        public double Channel5
        {
            get { return m_channel5; }
            set { m_channel5 = value; }
        }


        public double PercDevianceChannel1
        {
            get { return m_percDevianceChannel1; }
            set { m_percDevianceChannel1 = value; }
        }


        public double PercDevianceChannel2
        {
            get { return m_percDevianceChannel2; }
            set { m_percDevianceChannel2 = value; }
        }


        public double PercDevianceChannel3
        {
            get { return m_percDevianceChannel3; }
            set { m_percDevianceChannel3 = value; }
        }


        public double PercDevianceChannel4
        {
            get { return m_percDevianceChannel4; }
            set { m_percDevianceChannel4 = value; }
        }


        public double PercDevianceChannel5
        {
            get { return m_percDevianceChannel5; }
            set { m_percDevianceChannel5 = value; }
        }

        #endregion

        #region Konstruktor

        /// <summary>
        /// Parameter names repeat the field names, so each assignment below needs this. to reach
        /// the field; without it the parameter would be assigned to itself and the field would keep
        /// its default.
        /// </summary>
        public StrctrlLastError(byte m_subNT, DateTime m_lastError, double m_median, double m_channel1, double m_channel2, double m_channel3, double m_channel4, double m_channel5, double m_percDevianceChannel1, double m_percDevianceChannel2, double m_percDevianceChannel3, double m_percDevianceChannel4, double m_percDevianceChannel5)
        {
            this.m_subNT = m_subNT;
            this.m_lastError = m_lastError;
            // The raw median is divided by 1000, e.g. 12345 becomes 12.345.
            this.m_median = m_median / 1000.0;
            // Raw channel values are divided by 100, e.g. 2550 becomes 25.5.
            this.m_channel1 = m_channel1 / 100.0;
            this.m_channel2 = m_channel2 / 100.0;
            this.m_channel3 = m_channel3 / 100.0;
            this.m_channel4 = m_channel4 / 100.0;
            this.m_channel5 = m_channel5 / 100.0;
            // Raw deviations are divided by 10, e.g. 37 becomes 3.7.
            this.m_percDevianceChannel1 = m_percDevianceChannel1 / 10.0;
            this.m_percDevianceChannel2 = m_percDevianceChannel2 / 10.0;
            this.m_percDevianceChannel3 = m_percDevianceChannel3 / 10.0;
            this.m_percDevianceChannel4 = m_percDevianceChannel4 / 10.0;
            this.m_percDevianceChannel5 = m_percDevianceChannel5 / 10.0;
        }

        /// <summary>
        /// Leaves every field at its default: SubNT is 0, LastError is default(DateTime) and all
        /// numbers are 0. The values can then be filled in through the setters, which expect
        /// already-scaled values.
        /// </summary>
        public StrctrlLastError()
        {
        }

        #endregion

        #region ToString Zugriff für GUI

        /// <summary>
        /// Calls InitializeResources and DataUnitFactory.Instance on every read, and this class
        /// keeps nothing between reads, so each access repeats the resource load and the unit
        /// search.
        /// </summary>
        public string MedianToString
        {
            get
            {
                // Runs before GetXML on every read, the same order that each ToString property
                // below keeps.
                ResourceXML.InitializeResources();
                DataUnitFactory m_dataUnitFactory;
                try
                {
                    // The resource name is the XML namespace prefix joined with ".DataUnits.xml";
                    // if GetXML or Instance throws, the factory stays null and the property ends
                    // up returning an empty string.
                    m_dataUnitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML" + ".DataUnits.xml"));

                }
                catch (Exception) { m_dataUnitFactory = null; }

                // Starts as null so that a missing factory and a failed lookup both fall through
                // to the empty-string result.
                DataUnit unit = null;

                try
                {
                    if (m_dataUnitFactory != null)
                    {
                        // The median shares the unit key ("26", "4") with all five channel values,
                        // while the deviation properties use ("A", "4").
                        unit = m_dataUnitFactory.getDataUnit("26", "4");
                    }
                }
                catch (Exception) { unit = null; }

                // Formatting is guarded as well, so even an error while reading unit.Name produces
                // an empty string and never reaches the data binding.
                try
                {
                    if (unit != null)
                    {
                        // string.Format uses the current culture, so a Median of 12.345 may appear
                        // as "12.345" or "12,345", followed by a space and the unit name.
                        return string.Format("{0} {1}", Median, unit.Name);
                    }
                    // Without a unit no text is produced at all; the number is never shown on its
                    // own.
                    return "";
                }
                catch (Exception) { return ""; }
            }
        }

        /// <summary>
        /// Same steps as MedianToString with unit key ("26", "4"), but formatting Channel1; e.g. a
        /// raw 2550 passed to the constructor shows as 25.5 followed by the unit name.
        /// </summary>
        public string Channel1ToString
        {
            get
            {
                ResourceXML.InitializeResources();
                DataUnitFactory m_dataUnitFactory;
                try
                {
                    m_dataUnitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML" + ".DataUnits.xml"));

                }
                catch (Exception) { m_dataUnitFactory = null; }

                DataUnit unit = null;

                try
                {
                    if (m_dataUnitFactory != null)
                    {
                        unit = m_dataUnitFactory.getDataUnit("26", "4");
                    }
                }
                catch (Exception) { unit = null; }

                try
                {
                    if (unit != null)
                    {
                        return string.Format("{0} {1}", Channel1, unit.Name);
                    }
                    return "";
                }
                catch (Exception) { return ""; }
            }
        }


        /// <summary>
        /// Same lookup, key and empty-string fallback as Channel1ToString, for Channel2.
        /// </summary>
        public string Channel2ToString
        {
            get
            {
                ResourceXML.InitializeResources();
                DataUnitFactory m_dataUnitFactory;
                try
                {
                    m_dataUnitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML" + ".DataUnits.xml"));

                }
                catch (Exception) { m_dataUnitFactory = null; }

                DataUnit unit = null;

                try
                {
                    if (m_dataUnitFactory != null)
                    {
                        unit = m_dataUnitFactory.getDataUnit("26", "4");
                    }
                }
                catch (Exception) { unit = null; }

                try
                {
                    if (unit != null)
                    {
                        return string.Format("{0} {1}", Channel2, unit.Name);
                    }
                    return "";
                }
                catch (Exception) { return ""; }
            }
        }


        /// <summary>
        /// Same lookup, key and empty-string fallback as Channel1ToString, for Channel3.
        /// </summary>
        public string Channel3ToString
        {
            get
            {
                ResourceXML.InitializeResources();
                DataUnitFactory m_dataUnitFactory;
                try
                {
                    m_dataUnitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML" + ".DataUnits.xml"));

                }
                catch (Exception) { m_dataUnitFactory = null; }

                DataUnit unit = null;

                try
                {
                    if (m_dataUnitFactory != null)
                    {
                        unit = m_dataUnitFactory.getDataUnit("26", "4");
                    }
                }
                catch (Exception) { unit = null; }

                try
                {
                    if (unit != null)
                    {
                        return string.Format("{0} {1}", Channel3, unit.Name);
                    }
                    return "";
                }
                catch (Exception) { return ""; }
            }
        }


        /// <summary>
        /// Same lookup, key and empty-string fallback as Channel1ToString, for Channel4.
        /// </summary>
        public string Channel4ToString
        {
            get
            {
                ResourceXML.InitializeResources();
                DataUnitFactory m_dataUnitFactory;
                try
                {
                    m_dataUnitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML" + ".DataUnits.xml"));

                }
                catch (Exception) { m_dataUnitFactory = null; }

                DataUnit unit = null;

                try
                {
                    if (m_dataUnitFactory != null)
                    {
                        unit = m_dataUnitFactory.getDataUnit("26", "4");
                    }
                }
                catch (Exception) { unit = null; }

                try
                {
                    if (unit != null)
                    {
                        return string.Format("{0} {1}", Channel4, unit.Name);
                    }
                    return "";
                }
                catch (Exception) { return ""; }
            }
        }


        /// <summary>
        /// Same lookup, key and empty-string fallback as Channel1ToString, for Channel5.
        /// </summary>
        public string Channel5ToString
        {
            get
            {
                ResourceXML.InitializeResources();
                DataUnitFactory m_dataUnitFactory;
                try
                {
                    m_dataUnitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML" + ".DataUnits.xml"));

                }
                catch (Exception) { m_dataUnitFactory = null; }

                DataUnit unit = null;

                try
                {
                    if (m_dataUnitFactory != null)
                    {
                        unit = m_dataUnitFactory.getDataUnit("26", "4");
                    }
                }
                catch (Exception) { unit = null; }

                try
                {
                    if (unit != null)
                    {
                        return string.Format("{0} {1}", Channel5, unit.Name);
                    }
                    return "";
                }
                catch (Exception) { return ""; }
            }
        }


        /// <summary>
        /// Same steps as MedianToString but with unit key ("A", "4"); e.g. a raw deviation of 37
        /// shows as 3.7 followed by that unit's name, or as an empty string if the lookup fails.
        /// </summary>
        public string PercDevianceChannel1ToString
        {
            get
            {
                ResourceXML.InitializeResources();
                DataUnitFactory m_dataUnitFactory;
                try
                {
                    m_dataUnitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML" + ".DataUnits.xml"));

                }
                catch (Exception) { m_dataUnitFactory = null; }

                DataUnit unit = null;

                try
                {
                    if (m_dataUnitFactory != null)
                    {
                        // All five deviation properties use this key, which differs from the one
                        // used for the median and the channels.
                        unit = m_dataUnitFactory.getDataUnit("A", "4");
                    }
                }
                catch (Exception) { unit = null; }

                try
                {
                    if (unit != null)
                    {
                        return string.Format("{0} {1}", PercDevianceChannel1, unit.Name);
                    }
                    return "";
                }
                catch (Exception) { return ""; }
            }
        }


        /// <summary>
        /// Same lookup with key ("A", "4") and the same empty-string fallback as
        /// PercDevianceChannel1ToString, for channel 2.
        /// </summary>
        public string PercDevianceChannel2ToString
        {
            get
            {
                ResourceXML.InitializeResources();
                DataUnitFactory m_dataUnitFactory;
                try
                {
                    m_dataUnitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML" + ".DataUnits.xml"));

                }
                catch (Exception) { m_dataUnitFactory = null; }

                DataUnit unit = null;

                try
                {
                    if (m_dataUnitFactory != null)
                    {
                        unit = m_dataUnitFactory.getDataUnit("A", "4");
                    }
                }
                catch (Exception) { unit = null; }

                try
                {
                    if (unit != null)
                    {
                        return string.Format("{0} {1}", PercDevianceChannel2, unit.Name);
                    }
                    return "";
                }
                catch (Exception) { return ""; }
            }
        }


        /// <summary>
        /// Same lookup with key ("A", "4") and the same empty-string fallback as
        /// PercDevianceChannel1ToString, for channel 3.
        /// </summary>
        public string PercDevianceChannel3ToString
        {
            get
            {
                ResourceXML.InitializeResources();
                DataUnitFactory m_dataUnitFactory;
                try
                {
                    m_dataUnitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML" + ".DataUnits.xml"));

                }
                catch (Exception) { m_dataUnitFactory = null; }

                DataUnit unit = null;

                try
                {
                    if (m_dataUnitFactory != null)
                    {
                        unit = m_dataUnitFactory.getDataUnit("A", "4");
                    }
                }
                catch (Exception) { unit = null; }

                try
                {
                    if (unit != null)
                    {
                        return string.Format("{0} {1}", PercDevianceChannel3, unit.Name);
                    }
                    return "";
                }
                catch (Exception) { return ""; }
            }
        }


        /// <summary>
        /// Same lookup with key ("A", "4") and the same empty-string fallback as
        /// PercDevianceChannel1ToString, for channel 4.
        /// </summary>
        public string PercDevianceChannel4ToString
        {
            get
            {
                ResourceXML.InitializeResources();
                DataUnitFactory m_dataUnitFactory;
                try
                {
                    m_dataUnitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML" + ".DataUnits.xml"));

                }
                catch (Exception) { m_dataUnitFactory = null; }

                DataUnit unit = null;

                try
                {
                    if (m_dataUnitFactory != null)
                    {
                        unit = m_dataUnitFactory.getDataUnit("A", "4");
                    }
                }
                catch (Exception) { unit = null; }

                try
                {
                    if (unit != null)
                    {
                        return string.Format("{0} {1}", PercDevianceChannel4, unit.Name);
                    }
                    return "";
                }
                catch (Exception) { return ""; }
            }
        }


        /// <summary>
        /// Same lookup with key ("A", "4") and the same empty-string fallback as
        /// PercDevianceChannel1ToString, for channel 5.
        /// </summary>
        public string PercDevianceChannel5ToString
        {
            get
            {
                ResourceXML.InitializeResources();
                DataUnitFactory m_dataUnitFactory;
                try
                {
                    m_dataUnitFactory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML" + ".DataUnits.xml"));

                }
                catch (Exception) { m_dataUnitFactory = null; }

                DataUnit unit = null;

                try
                {
                    if (m_dataUnitFactory != null)
                    {
                        unit = m_dataUnitFactory.getDataUnit("A", "4");
                    }
                }
                catch (Exception) { unit = null; }

                try
                {
                    if (unit != null)
                    {
                        return string.Format("{0} {1}", PercDevianceChannel5, unit.Name);
                    }
                    return "";
                }
                catch (Exception) { return ""; }
            }
        }


        #endregion
    }
}
