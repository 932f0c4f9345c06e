/*
 * Resolves the plant that belongs to a datalogger ID, then resolves the plant's device records.
 * When the import meets a node type the database lacks, or knows under another type, it creates or
 * retypes that device. GetPVSystem must run first: it caches the plant in m_DBPVSystem and the
 * datalogger ID, and the device methods read the plant's ID from that cache. GetDevice checks node
 * and device type against the device definitions in the embedded Devices.xml, then reads and
 * writes the device through a new NHibernate session on each call. GetSavedDevice only looks a
 * device up on a freshly reloaded plant and does not create or alter devices.
 */
using System;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Resource;
using NHibernate;
using log4net;
using System.Xml.XPath;
using System.Collections;
using System.Resources;
using System.Reflection;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    public class PVSystemFactory
    {

        /// <summary>
        /// Plant last resolved by GetPVSystem or reloaded by GetSavedDevice; it is null until then,
        /// and the device methods dereference its ID, so they fail if no plant has been resolved.
        /// </summary>
        private DBPVSystem m_DBPVSystem = null;

        /// <summary>
        /// Datalogger ID given to the last GetPVSystem call; the three-argument GetDevice forwards
        /// it.
        /// </summary>
        private string m_DataLoggerID = null;

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public DBPVSystem PVSystem
        {
            get { return m_DBPVSystem; }
            set { m_DBPVSystem = value; }
        }

        /// <summary>
        /// Loads the plant for a datalogger ID with the named query DBPVSystem.ByDataloggerID and
        /// caches it. Only a single, non-deleted match is accepted: two or more matches throw
        /// NonUniqueResultException with the count, none throws PVSystemNotFoundException, and a
        /// plant flagged as deleted throws with its name and delete date. Each failure is logged
        /// and rethrown unchanged.
        /// </summary>
        public DBPVSystem GetPVSystem(string DataLoggerID)
        {
            // Stored before the query runs, so it holds the new ID even when the lookup throws.
            m_DataLoggerID = DataLoggerID;

            try
            {
                ISession session = NHibernateSessionManager.Instance.GetNewSession();

                IQuery q = session.GetNamedQuery("DBPVSystem.ByDataloggerID");

                q.SetParameter("DataloggerID", DataLoggerID);

                IList pvSystems = q.List();

                if (pvSystems.Count > 1)
                    throw new NHibernate.NonUniqueResultException(pvSystems.Count);

                if (pvSystems.Count > 0)
                    m_DBPVSystem = (DBPVSystem)pvSystems[0];
                else
                    m_DBPVSystem = null;

                if (m_DBPVSystem == null)
                {
                    throw new PVSystemNotFoundException("Keine Anlage mit der Datalogger ID " + DataLoggerID + " in der Datenbank vorhanden!");
                }

                if (m_DBPVSystem.IsDeleted)
                {
                    throw new Exception(string.Format("Anlage {0} Datalogger ID {1} ist als gelöscht markiert. Löschdatum: {2}",
                        m_DBPVSystem.Name, m_DBPVSystem.DataloggerID, m_DBPVSystem.DeleteDate));
                }

                session.Close();

            }
            catch (Exception ex)
            {
                log.Error(string.Format("{0}", ex.Message));
                throw;
            }

            return m_DBPVSystem;
        }

        /// <summary>
        /// Shorthand that reuses the datalogger ID cached by GetPVSystem.
        /// </summary>
        public DBDevice GetDevice(string nodeType, string deviceType, DateTime ActivateDate)
        {
            return GetDevice(nodeType, deviceType, ActivateDate, m_DataLoggerID);
        }

        /// <summary>
        /// Returns the device with the given node type from the plant as currently stored in the
        /// database, without creating or retyping a device when none matches.
        /// </summary>
        public DBDevice GetSavedDevice(string nodeType, string deviceType, string DataLoggerID)
        {

            try
            {                
                if (nodeType.Equals("1"))
                {
                    deviceType = "FE";
                }
            }
            catch (Exception e)
            {
                log.Error(string.Format("Fehler beim Einlesen des XML Files für NT {0} DT {1} Fehler: {2}", nodeType, deviceType, e.Message));
                throw;
            }


            NHibernateDaoFactory daoFact = new NHibernateDaoFactory();

            // Reloads the plant by ID so its device list reflects what is in the database. The
            // thread's session may still hold the plant as it was before the import saved its
            // channels (ThreadObject reads it there), so that session is closed first.
            NHibernateSessionManager.Instance.CloseSession();
            // This also replaces the cached plant, so later calls work on the reloaded instance.
            m_DBPVSystem = daoFact.GetPVSystemDao().GetById(m_DBPVSystem.ID, false);

            DBPVSystem pvSystme = m_DBPVSystem;

            DBDevice device = null;

            try
            {
                device = pvSystme.FindDeviceByNodeType(nodeType);
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                throw;
            }

            return device;
        }

        /// <summary>
        /// Finds the plant's device for a node type and makes sure it is stored with the given
        /// device type. The definition from Devices.xml supplies group, name index and peak power.
        /// A node type with no device gets a new record saved, one stored under another type is
        /// updated in place, and a matching one is returned unchanged. Lookup and save failures are
        /// logged and rethrown.
        /// </summary>
        public DBDevice GetDevice(string nodeType, string deviceType, DateTime ActivateDate, string DataLoggerID)
        {
            DeviceFactory deviceFactory = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));

            Device device = null;

            try
            {
                // Node type 1, written as "1" or "01", is always treated as device type FE,
                // whatever type the caller passed.
                if (nodeType.Equals("1") || nodeType.Equals("01"))
                {
                    deviceType = "FE";
                }

                // Done before any session is opened, so a failure in the definition lookup leaves
                // no session to close.
                device = deviceFactory.getDevice(nodeType, deviceType);
            }
            catch (Exception e)
            {
                log.Error(string.Format("Fehler beim Einlesen des XML Files für NT {0} DT {1} Fehler: {2}", nodeType, deviceType, e.Message));
                throw;
            }

            DBDevice selectDevice = null;

            ISession session = NHibernateSessionManager.Instance.GetNewSession();

            // Loads the plant in this call's own session so a new or changed device can be saved
            // through that same session.
            DBPVSystem pvSystme = (DBPVSystem)session.Get(typeof(DBPVSystem), m_DBPVSystem.ID);

            try
            {
                selectDevice = pvSystme.FindDeviceByNodeType(nodeType);
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
                session.Close();
                throw;
            }

            if (selectDevice == null)
            {
                log.Warn(string.Format("Neue Device gefunden für NT {0} DT {1} [{2}]", nodeType, deviceType, ActivateDate));

                selectDevice = new DBDevice();

                selectDevice.NodeType = nodeType;

                selectDevice.DeviceType = deviceType;

                selectDevice.PVSystem = pvSystme;

                selectDevice.DeviceGroup = device.Group;

                // The node type is read as hexadecimal and offset by the definition's lowest
                // value, e.g. node type "1A" (26) with MinValue 16 gives NameIndex 10; a node type
                // that is not hex makes Convert.ToInt32 throw FormatException.
                selectDevice.NameIndex = Convert.ToInt32(selectDevice.NodeType,16) - device.MinValue;
                
                selectDevice.KWPeak = (double)device.PowerOutput;

                // Also added to the cached plant's device list, so the cached instance shows the
                // device without a reload.
                m_DBPVSystem.Devices.Add(selectDevice);

                try
                {
                    lock (new Object())
                    {
                        session.Transaction.Begin();
                        session.Save(selectDevice);
                        session.Transaction.Commit();
                    }
                    session.Close();
                }
                catch (Exception ex)
                {
                    log.Error(string.Format("Fehler beim Speichern der Device {0} Fehler: {1}", selectDevice.ID, ex.Message));
                    session.Transaction.Rollback();
                    session.Close();
                    throw;
                }
            }
            else
            {
                // A matching type closes the session and returns straight away.
                if (selectDevice.DeviceType.Equals(deviceType))
                {
                    session.Close();
                    return selectDevice;
                }
                else
                {
                    log.Warn(string.Format("Neue DeviceType gefunden für NT {0} DT {1} (Alt: NT {2} DT {3}) [{4}]", nodeType, deviceType, selectDevice.NodeType, selectDevice.DeviceType, ActivateDate));

                    selectDevice.NodeType = nodeType;

                    selectDevice.DeviceType = deviceType;

                    selectDevice.PVSystem = pvSystme;

                    selectDevice.DeviceGroup = device.Group;

                    // Same derivation as for a new device, now using the device type the caller
                    // passed.
                    selectDevice.NameIndex = Convert.ToInt32(selectDevice.NodeType,16) - device.MinValue;

                    selectDevice.KWPeak = (double)device.PowerOutput;

                    try
                    {
                        lock (new Object())
                        {
                            session.Transaction.Begin();
                            session.Update(selectDevice);
                            session.Transaction.Commit();
                        }
                        session.Close();
                    }
                    catch (Exception ex)
                    {
                        session.Transaction.Rollback();
                        log.Error(string.Format("Fehler beim Speichern der Device {0} Fehler: {1}", selectDevice.ID, ex.Message));
                        session.Close();
                        throw;
                    }
                }
            }
            return selectDevice;
        }
    }
}
