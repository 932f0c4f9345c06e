/*
 * Persistent device record that owns a list of channel descriptions and points to its PV system.
 * The GetChannelDescription overloads and the filter methods scan that list linearly, returning
 * either the first match or all matches in a new list. DeviceDescription looks up the device's
 * display name in an embedded Devices.xml resource through DeviceFactory, keyed by NodeType and
 * DeviceType, and logs failures instead of throwing them.
 */
using System;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Database
{
    [Serializable]
    public class DBDevice : DomainObject<int>
	{
        private String m_NodeType;
        private String m_DeviceType;
        private String m_DeviceGroup;
        private int m_NameIndex;
        private bool m_IsMonitored;
        private bool m_IsComparable;
        private string m_Text;
        private double m_KWPeak;
        private DBPVSystem _pVSystem;

        /// <summary>
        /// One logger per declaring type, shared by all instances and used only by
        /// DeviceDescription.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }


        /// <summary>
        /// Exposed as the non-generic IList, so any list implementation can be assigned; the lookup
        /// methods cast each element to DBChannelDescription while iterating.
        /// </summary>
        public System.Collections.IList ChannelDescriptions
        {
            get { return m_ChannelDescriptions; }
            set { m_ChannelDescriptions = value; }
        }


        /// <summary>
        /// Devicenummer
        /// </summary>
        public int NameIndex
        {
            get { return m_NameIndex; }
            set { m_NameIndex = value; }
        }
        /// <summary>
        /// Defaults to true, so a new device counts as visible until something sets it to false.
        /// </summary>
        private bool m_NowComparable = true;
        /// <summary>
        /// Wenn false: Device auf der aktuellen WechselrichterPage nicht sichtbar
        /// </summary>
        public bool NowComparable
        {
            get { return m_NowComparable; }
            set { m_NowComparable = value; }
        }
        public double KWPeak
        {
            get { return m_KWPeak; }
            set { m_KWPeak = value; }
        }
        
        /// <summary>
        /// Starts as an empty List, so on a fresh device the lookups return null or an empty result
        /// instead of failing.
        /// </summary>
        private System.Collections.IList m_ChannelDescriptions = new System.Collections.Generic.List<DBChannelDescription>();
        public string NodeType
        {
            get { return m_NodeType; }
            set { m_NodeType = value; }
        }
        public string DeviceType
        {
            get { return m_DeviceType; }
            set { m_DeviceType = value; }
        }
        public string DeviceGroup
        {
            get { return m_DeviceGroup; }
            set { m_DeviceGroup = value; }
        }
        /// <summary>
        /// Computed on every read: resources are initialised and the factory is fetched each time,
        /// and nothing is cached in the device.
        /// </summary>
        public string DeviceDescription
        {
            get 
            {
                DeviceFactory df;
                try
                {
                    Torvavel.Solar.DatCom.Resource.ResourceXML.InitializeResources();
                    df = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
                }
                catch (Exception e)
                {
                    // With df left null, the getDevice call below throws, and the second catch
                    // turns that into a logged error and a null result.
                    df = null;
                    log.Error("File Devices.xml could not be found" + e.Message,e);
                }

                Device d;
                try
                { 
                    d= df.getDevice(NodeType, DeviceType); 
                } 
                catch (Exception ex)
                {
                    d= null;
                    log.Error("Device " + NodeType + " " + DeviceType + " could not be found: "+ ex.Message,ex);
                }
                // Null when either lookup failed or the factory gave no device; otherwise the
                // factory device's Name.
                return d == null ? null : d.Name;
            }
        }

        /// <summary>
        /// Zugehörige Parkanlage
        /// </summary>
        public DBPVSystem PVSystem
        {
            get { return _pVSystem; }
            set { _pVSystem = value; }
        }
        
        /// <summary>
        /// Gibt zurück ob dieser Wechselrichter vergleichbar ist
        /// </summary>
        public bool IsComparable
        {
            get { return m_IsComparable; }
            set { m_IsComparable = value; }
        }

        public bool IsMonitored
        {
            get { return m_IsMonitored; }
            set { m_IsMonitored = value; }
        }

        /// <summary>
        /// Returns the first description whose ChannelID, UnitID and ChannelLevel all match.
        /// String.Equals(string, string) treats two null unit IDs as equal, so a null UnitID
        /// argument finds descriptions that have no unit. ChannelLevel is compared by calling
        /// Equals on the stored value. Example: (342, "1B", "detail") returns the earliest entry
        /// with exactly those three values, or null.
        /// </summary>
        public DBChannelDescription GetChannelDescription(int ChannelID, string UnitID, string ChannelLevel)
        {
            if (ChannelDescriptions.Count == 0)
            {
                return null;
            }
            foreach (DBChannelDescription o in ChannelDescriptions)
            {
                if (o.ChannelID == ChannelID && String.Equals(o.UnitID, UnitID) && o.ChannelLevel.Equals(ChannelLevel))
                {
                    return o;
                }              
            }
            return null;
        }

        /// <summary>
        /// Same scan without the unit check, so when one channel and level exist for several units,
        /// the entry earliest in the list wins.
        /// </summary>
        public DBChannelDescription GetChannelDescription(int ChannelID, string ChannelLevel)
        {
            if (ChannelDescriptions.Count == 0)
            {
                return null;
            }

            foreach (DBChannelDescription dbcd in ChannelDescriptions)
            {
                if (dbcd.ChannelID == ChannelID && 
                    dbcd.ChannelLevel.Equals(ChannelLevel))
                        return dbcd;
            }
            return null;
        }

        /// <summary>
        /// Only GivenChannelDescription.ChannelID is used; its own level, unit and name are ignored
        /// in favour of the ChannelLevel argument.
        /// </summary>
        public DBChannelDescription GetChannelDescription(DBChannelDescription GivenChannelDescription, string ChannelLevel)
        {
            if (ChannelDescriptions.Count == 0)
            {
                return null;
            }
            
            foreach (DBChannelDescription dbcd in ChannelDescriptions)
            {
                if (dbcd.ChannelID == GivenChannelDescription.ChannelID && 
                    dbcd.ChannelLevel.Equals(ChannelLevel))
                        return dbcd;
            }
            return null;
        }

        /// <summary>
        /// Matches on the database ID inherited from DomainObject, not on ChannelID; compare
        /// GetChannelDescriptionByChannelID below.
        /// </summary>
        public DBChannelDescription GetChannelDescriptionByID(int id)
        {
            if (ChannelDescriptions == null)
                return null;

            foreach (DBChannelDescription dbcd in ChannelDescriptions)
            {
                if(dbcd.ID == id)
                    return dbcd;
            }
            return null;
        }

        /// <summary>
        /// Matches on ChannelID alone, ignoring level and unit, and returns whichever matching
        /// entry comes first in the list.
        /// </summary>
        public DBChannelDescription GetChannelDescriptionByChannelID(int ChannelDescriptionID)
        {
            if (ChannelDescriptions == null)
                return null;

            foreach (DBChannelDescription dbcd in ChannelDescriptions)
            {
                if (dbcd.ChannelID == ChannelDescriptionID)
                    return dbcd;
            }
            return null;
        }

        /// <summary>
        /// Collects every description with the given level into a new list, which is empty, never
        /// null, when none match.
        /// </summary>
        public System.Collections.Generic.IList<DBChannelDescription> GetChannelDescriptionsByLevel(String level)
        {
            System.Collections.Generic.IList<DBChannelDescription> result = new System.Collections.Generic.List<DBChannelDescription>();
            foreach (DBChannelDescription dbcd in ChannelDescriptions)
            {
                if(dbcd.ChannelLevel.Equals(level))
                    result.Add(dbcd);
            }
            return result;
        }

        /// <summary>
        /// Returns all channel descriptions with given unit ID
        /// </summary>
        public System.Collections.Generic.IList<DBChannelDescription> GetChannelDescriptionsByUnit(String unit)
        {
            // Uses the same null-aware String.Equals as the first overload, so passing null
            // gathers the descriptions that have no unit.
            System.Collections.Generic.IList<DBChannelDescription> result = new System.Collections.Generic.List<DBChannelDescription>();
            foreach (DBChannelDescription dbcd in ChannelDescriptions)
            {
                if(String.Equals(dbcd.UnitID, unit))
                    result.Add(dbcd);
            }
            return result;
        }
	}
}
