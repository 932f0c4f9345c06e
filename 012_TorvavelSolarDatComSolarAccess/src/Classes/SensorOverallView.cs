/*
 * Models one sensor card as six fixed channel slots, each made of a name string, a value string
 * and an active flag, plus one card-level flag. The slots are separate fields with separate
 * properties rather than a collection, so any code handling channels must address each of the six
 * by number. The plain get and set accessors store whatever is passed, and the class checks no
 * relation between a channel's flag and its strings. The two constructors set different starting
 * states, described below.
 */
namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    public class SensorOverallView
    {
        /// <summary>
        /// Card-level flag, not tied to any channel; only the parameterless constructor and the
        /// setter assign it.
        /// </summary>
        private bool m_SensorCardHasNodeTypeOne;

        // Channel 1
        private string m_ChannelNameChannel1;
        /// <summary>
        /// Value text for the channel, stored as given with no parsing or unit handling.
        /// </summary>
        private string m_ChannelValueChannel1;
        /// <summary>
        /// Stored independently of the name and value, so a channel can be flagged active with
        /// empty strings, or inactive with text set.
        /// </summary>
        private bool m_Channel1Active;

        // Channel 2
        private string m_ChannelNameChannel2;
        private string m_ChannelValueChannel2;
        private bool m_Channel2Active;

        // Channel 3
        private string m_ChannelNameChannel3;
        private string m_ChannelValueChannel3;
        private bool m_Channel3Active;

        // Channel 4
        private string m_ChannelNameChannel4;
        private string m_ChannelValueChannel4;
        private bool m_Channel4Active;

        // Channel 5
        private string m_ChannelNameChannel5;
        private string m_ChannelValueChannel5;
        private bool m_Channel5Active;

        // Channel 6
        private string m_ChannelNameChannel6;
        private string m_ChannelValueChannel6;
        private bool m_Channel6Active;

        /// <summary>
        /// Sets every member through the properties to a neutral start, with all flags false and
        /// all strings empty, so getters on an instance made this way return no null.
        /// </summary>
        public SensorOverallView()
        {
            this.SensorCardHasNodeTypeOne = false;

            // The flags are set before the strings, but the order has no effect because each
            // setter writes only its own field.
            this.Channel1Active = false;
            this.Channel2Active = false;
            this.Channel3Active = false;
            this.Channel4Active = false;
            this.Channel5Active = false;
            this.Channel6Active = false;

            this.ChannelNameChannel1 = "";
            this.ChannelNameChannel2 = "";
            this.ChannelNameChannel3 = "";
            this.ChannelNameChannel4 = "";
            this.ChannelNameChannel5 = "";
            this.ChannelNameChannel6 = "";

            this.ChannelValueChannel1 = "";
            this.ChannelValueChannel2 = "";
            this.ChannelValueChannel3 = "";
            this.ChannelValueChannel4 = "";
            this.ChannelValueChannel5 = "";
            this.ChannelValueChannel6 = "";                      
        }

        public bool SensorCardHasNodeTypeOne
        {
            get { return m_SensorCardHasNodeTypeOne; }
            set { m_SensorCardHasNodeTypeOne = value; }
        }
             
        public string ChannelNameChannel1
        {
            get { return m_ChannelNameChannel1; }
            set { m_ChannelNameChannel1 = value; }
        }

        public string ChannelValueChannel1
        {
            get { return m_ChannelValueChannel1; }
            set { m_ChannelValueChannel1 = value; }
        }
        
        /// <summary>
        /// The same pattern repeats for channels 2 to 6: name, value, then active flag, each a
        /// direct wrapper over its field.
        /// </summary>
        public bool Channel1Active
        {
            get { return m_Channel1Active; }
            set { m_Channel1Active = value; }
        }
                
        public string ChannelNameChannel2
        {
            get { return m_ChannelNameChannel2; }
            set { m_ChannelNameChannel2 = value; }
        }

        public string ChannelValueChannel2
        {
            get { return m_ChannelValueChannel2; }
            set { m_ChannelValueChannel2 = value; }
        }

        public bool Channel2Active
        {
            get { return m_Channel2Active; }
            set { m_Channel2Active = value; }
        }

        public string ChannelNameChannel3
        {
            get { return m_ChannelNameChannel3; }
            set { m_ChannelNameChannel3 = value; }
        }

        public string ChannelValueChannel3
        {
            get { return m_ChannelValueChannel3; }
            set { m_ChannelValueChannel3 = value; }
        }

        public bool Channel3Active
        {
            get { return m_Channel3Active; }
            set { m_Channel3Active = value; }
        }

        public string ChannelNameChannel4
        {
            get { return m_ChannelNameChannel4; }
            set { m_ChannelNameChannel4 = value; }
        }

        public string ChannelValueChannel4
        {
            get { return m_ChannelValueChannel4; }
            set { m_ChannelValueChannel4 = value; }
        }

        public bool Channel4Active
        {
            get { return m_Channel4Active; }
            set { m_Channel4Active = value; }
        }
        public string ChannelNameChannel5
        {
            get { return m_ChannelNameChannel5; }
            set { m_ChannelNameChannel5 = value; }
        }

        public string ChannelValueChannel5
        {
            get { return m_ChannelValueChannel5; }
            set { m_ChannelValueChannel5 = value; }
        }

        public bool Channel5Active
        {
            get { return m_Channel5Active; }
            set { m_Channel5Active = value; }
        }

        public string ChannelNameChannel6
        {
            get { return m_ChannelNameChannel6; }
            set { m_ChannelNameChannel6 = value; }
        }

        public string ChannelValueChannel6
        {
            get { return m_ChannelValueChannel6; }
            set { m_ChannelValueChannel6 = value; }
        }

        /// <summary>
        /// This is the last slot; a seventh channel would need new fields, properties and
        /// constructor parameters.
        /// </summary>
        public bool Channel6Active
        {
            get { return m_Channel6Active; }
            set { m_Channel6Active = value; }
        }

        /// <summary>
        /// Takes eighteen arguments grouped per channel in the order name, value, active, from
        /// channel 1 to channel 6. Swapping two adjacent string arguments still compiles but stores
        /// a name as a value. For example, channel 2's name is the fourth argument and its active
        /// flag is the sixth.
        /// </summary>
        public SensorOverallView(string m_ChannelNameChannel1, string m_ChannelValueChannel1, bool m_Channel1Active, string m_ChannelNameChannel2, string m_ChannelValueChannel2,
        bool m_Channel2Active, string m_ChannelNameChannel3, string m_ChannelValueChannel3, bool m_Channel3Active,
        string m_ChannelNameChannel4, string m_ChannelValueChannel4, bool m_Channel4Active, string m_ChannelNameChannel5,
        string m_ChannelValueChannel5, bool m_Channel5Active, string m_ChannelNameChannel6, string m_ChannelValueChannel6, bool m_Channel6Active)
        {
            // Writes the fields directly, bypassing the properties, and this. selects the field
            // over the same-named parameter. Null strings are kept as null, unlike the empty
            // strings set by the parameterless constructor. SensorCardHasNodeTypeOne is not a
            // parameter, so it keeps the bool default, false.
            this.m_ChannelNameChannel1 = m_ChannelNameChannel1;
            this.m_ChannelValueChannel1 = m_ChannelValueChannel1 ;
            this.m_Channel1Active = m_Channel1Active ;
            this.m_ChannelNameChannel2 = m_ChannelNameChannel2;
            this.m_ChannelValueChannel2 = m_ChannelValueChannel2;
            this.m_Channel2Active = m_Channel2Active;
            this.m_ChannelNameChannel3 = m_ChannelNameChannel3;
            this.m_ChannelValueChannel3 = m_ChannelValueChannel3;
            this.m_Channel3Active = m_Channel3Active;
            this.m_ChannelNameChannel4 = m_ChannelNameChannel4;
            this.m_ChannelValueChannel4 = m_ChannelValueChannel4;
            this.m_Channel4Active = m_Channel4Active;
            this.m_ChannelNameChannel5 = m_ChannelNameChannel5;
            this.m_ChannelValueChannel5 = m_ChannelValueChannel5;
            this.m_Channel5Active = m_Channel5Active;
            this.m_ChannelNameChannel6 = m_ChannelNameChannel6;
            this.m_ChannelValueChannel6 = m_ChannelValueChannel6;
            this.m_Channel6Active = m_Channel6Active;
        }
    }
}
