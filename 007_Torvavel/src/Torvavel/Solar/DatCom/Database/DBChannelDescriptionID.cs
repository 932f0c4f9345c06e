/*
 * Composite key made of a channel number and a device ID, compared by value, so two separately
 * built keys holding the same pair count as equal and hash alike.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{

    [Serializable]
    public class DBChannelDescriptionID
    {
        public int ChannelID
        {
            get { return m_ChannelID; }
            set { m_ChannelID = value; }
        }
        public int DeviceID
        {
            get { return m_DeviceID; }
            set { m_DeviceID = value; }
        }

        private int m_ChannelID;
        private int m_DeviceID;

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            DBChannelDescriptionID that = obj as DBChannelDescriptionID;

            if (that == null)
                return false;

            return this.m_ChannelID == that.m_ChannelID &&
                this.m_DeviceID == that.m_DeviceID;
        }
        public override int GetHashCode()
        {
            // XOR of the two ints, since int.GetHashCode returns the value itself: ChannelID 3 and
            // DeviceID 5 give 3 ^ 5 = 6, and equal pairs always hash equal.
            return m_ChannelID.GetHashCode() ^ m_DeviceID.GetHashCode();
        }

    }
}
