using System;

namespace Torvavel.Solar.DatCom.Database
{

    /// <summary>
    /// One measurement channel of a device. Equality is by content, not by database ID.
    /// </summary>
    [Serializable]
    public class DBChannelDescription : DomainObject<int>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        private string m_Name;
        /// <summary>
        /// Gets or sets the channel level.
        /// </summary>
        /// <value>The channel level.</value>
        public string ChannelLevel
        {
            get { return m_ChannelLevel; }
            set { m_ChannelLevel = value; }
        }
        private string m_ChannelLevel;

        /// <summary>
        /// Gets or sets the unit ID.
        /// </summary>
        /// <value>The unit ID.</value>
        public string UnitID
        {
            get { return m_UnitID; }
            set { m_UnitID = value; }
        }
        private string m_UnitID;

        /// <summary>
        /// Gets or sets the res ID.
        /// </summary>
        /// <value>The res ID.</value>
        public string ResID
        {
            get { return m_ResID; }
            set { m_ResID = value; }
        }
        private string m_ResID;

        /// <summary>
        /// Gets or sets a value indicating whether this instance has changed.
        /// </summary>
        /// <value><c>true</c> if this instance has changed; otherwise, <c>false</c>.</value>
        public bool HasChanged
        {
            get { return m_HasChanged; }
            set { m_HasChanged = value; }
        }
        private bool m_HasChanged;
        
        /// <summary>
        /// Gets or sets the date changed.
        /// </summary>
        /// <value>The date changed.</value>
        public DateTime DateChanged
        {
            get { return m_DateChanged; }
            set { m_DateChanged = value; }
        }
        private DateTime m_DateChanged;

        private string m_imagePath;

        /// <summary>
        /// Gets or sets the image path.
        /// </summary>
        /// <value>The image path.</value>
        public string ImagePath
        {
            get { return m_imagePath; }
            set { m_imagePath = value; }
        }

        /// <summary>
        /// Channel ID
        /// </summary>
        public int ChannelID
        {
            get { return m_ChannelID; }
            set { m_ChannelID = value; }
        }
        private int m_ChannelID;

        /// <summary>
        /// Zugehöriges Gerät
        /// </summary>
        public DBDevice Device
        {
            get { return m_Device; }
            set { m_Device = value; }
        }
        private DBDevice m_Device;

        /// <summary>
        /// Gibt den korrekten Kanalnamen hinzu Infotextbuttons zurück
        /// </summary>
        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
        private string m_Text;
   

        /// <summary>
        /// Null and any object that is not a DBChannelDescription are unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            DBChannelDescription that = obj as DBChannelDescription;

            if (that == null)
                return false;

            // Compares name, level, unit, channel ID and the owning device's ID. Name, ChannelLevel
            // and UnitID use ==, so two null values count as equal.
            return that.Name == this.Name &&
                that.ChannelLevel == this.ChannelLevel &&
                that.UnitID == this.UnitID &&
                that.ChannelID == this.ChannelID &&
                that.Device.ID == this.Device.ID;
        }
        public override int GetHashCode()
        {
            // Hash uses content compared by Equals, not the database ID.
            int hash = this.ChannelID;
            hash = hash * 31 + (this.Name == null ? 0 : this.Name.GetHashCode());
            hash = hash * 31 + (this.ChannelLevel == null ? 0 : this.ChannelLevel.GetHashCode());
            hash = hash * 31 + (this.UnitID == null ? 0 : this.UnitID.GetHashCode());
            return hash;
        }

    }
}
