/*
 * Holds NHibernate-mapped domain objects for a PV system and the entities around it, data-access
 * classes that run named queries, and NUnit fixtures that exercise some of those classes against a
 * live database. DBPVSystem carries scalar settings plus in-memory collections of devices,
 * user-role nodes, connections and auto-download details, and its lookup helpers scan those
 * collections in list order. The data-access classes derive from GenericNHibernateDao and share
 * one pattern: take a named query from the inherited session, bind parameters by name, run List()
 * and either convert, cast or return the rows. Each fixture opens a transaction through the
 * NHibernateSessionManager singleton once before its tests and rolls it back once after them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using log4net;
using NHibernate;
using NUnit.Framework;
using Torvavel.Solar.DatCom.Database;

namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Domain object for DBPVSystem
	/// </summary>
	[Serializable]
	public class DBPVSystem : DomainObject<int>
	{
		private string m_DataloggerID;
		private string m_Name;
		private string m_Street;
		private string m_City;
		private string m_Zip;
		private int m_UpdateUser;
		private double m_YieldFactor;
		private string m_ModuleType;
		private string m_ModuleProducer;
		private DBSWTimeZone m_TimeZone;
		private DBCurrency m_Currency;
		private int m_ModuleAngle;
		private string m_ModuleAdjustment;
		private string m_Carrier;
		private string m_TelephoneNumber;
		private string m_TelephoneCountryCode;
		private string m_TelephoneAreaCode;
		private string m_EMail;
		private string m_ImagePath;
		private bool m_IsYieldServiceActive;
		private bool m_IsServiceMailActive;
		private bool m_IsSolarwebActive;
		private string m_EnergyReportStatus;
		private string m_ServiceSMS;
		private string m_ServiceSMSCountryCode;
		private string m_ServiceSMSAreaCode;
		private string m_ServiceFax;
		private string m_ServiceFaxCountryCode;
		private string m_ServiceFaxAreaCode;
		private double m_YieldDeviance;
		private double m_ThresHold;
		private double m_Multiplicator;
		private int m_Offset;
		private bool m_IsDeleted;
		private string m_Masterpassword;
		private string m_Settingspassword;
		private bool m_AutoDownload;
		private DBCountry m_Country;
		private DBStates m_State;
		private DBLanguage m_ServiceLanguage;
		/// <summary>
		/// Unlike the three collections declared below, these two lists start out null and stay
		/// null until a setter or the mapping assigns them, so callers must check before adding to
		/// them.
		/// </summary>
		private IList m_ImportLog;
		private IList m_ServiceMails;
		private string m_Text;
		/// <summary>
		/// DateTime cannot be null, so unset activation and delete dates start at CustomType.DBNULL
		/// rather than at default(DateTime).
		/// </summary>
		private DateTime m_ActivationDate = CustomType.DBNULL;
		/// <summary>
		/// A new object takes the time of construction as its update date, in local time because
		/// DateTime.Now is used.
		/// </summary>
		private DateTime m_UpdateDate = System.DateTime.Now;
		private DateTime m_DeleteDate = CustomType.DBNULL;
		private string m_SolarwebAddress = "solarweb.data@portal.example";
		/// <summary>
		/// These collections start as empty lists so that AddRoleNode and callers can add to a
		/// freshly built object without creating the list first.
		/// </summary>
		private IList m_usersRole = new List<PVSystemRoleNode>();
		private IList m_ConnectionStrings = new List<DBConnection>();
		private IList m_AutoDownloadDetails = new List<DBAutoDownload>();

        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
        public string SolarwebAddress
        {
            get { return m_SolarwebAddress; }
            set { m_SolarwebAddress = value; }
        }
        public bool IsSolarwebActive
        {
            get { return m_IsSolarwebActive; }
            set { m_IsSolarwebActive = value; }
        }
 
		public IList AutoDownloadDetails
		{
			get { return m_AutoDownloadDetails; }
			set { m_AutoDownloadDetails = value; }
		}

		public bool AutoDownload
		{
			get { return m_AutoDownload; }
			set { m_AutoDownload = value; }
		}

        public string ModuleType
        {
            get { return m_ModuleType; }
            set { m_ModuleType = value; }
        }

        public string ModuleProducer
        {
            get { return m_ModuleProducer; }
            set { m_ModuleProducer = value; }
        }

        public DBSWTimeZone TimeZone
        {
            get { return m_TimeZone; }
            set { m_TimeZone = value; }
        }

        public DBCurrency Currency
        {
            get { return m_Currency; }
            set { m_Currency = value; }
        }

        public int ModuleAngle
        {
            get { return m_ModuleAngle; }
            set { m_ModuleAngle = value; }
        }

        public string ModuleAdjustment
        {
            get { return m_ModuleAdjustment; }
            set { m_ModuleAdjustment = value; }
        }

        public string Carrier
        {
            get { return m_Carrier; }
            set { m_Carrier = value; }
        }

        public string TelephoneNumber
        {
            get { return m_TelephoneNumber; }
            set { m_TelephoneNumber = value; }
        }

        public string TelephoneCountryCode
        {
            get { return m_TelephoneCountryCode; }
            set { m_TelephoneCountryCode = value; }
        }

        public string TelephoneAreaCode
        {
            get { return m_TelephoneAreaCode; }
            set { m_TelephoneAreaCode = value; }
        }

        /// <summary>
        /// Joins the three parts with single spaces; string.Format writes a null part as an empty
        /// string, so country "43", a null area code and number "1234" give "43  1234" with two
        /// spaces.
        /// </summary>
        public string FullTelephoneNumber
        {
            get
            {
                return string.Format("{0} {1} {2}", this.TelephoneCountryCode, this.TelephoneAreaCode, this.TelephoneNumber);
            }
        }

        public string EMail
        {
            get { return m_EMail; }
            set { m_EMail = value; }
        }
        
        public string ImagePath
        {
            get { return m_ImagePath; }
            set { m_ImagePath = value; }
        }

        public IList UsersRole
        {
            get { return m_usersRole; }
            set { m_usersRole = value; }
        }

		/// <summary>
		/// The getter trims leading and trailing whitespace while the setter stores the value
		/// unchanged, so " AB12 " is stored as given but read back as "AB12"; null passes through
		/// without a trim call.
		/// </summary>
		public string DataloggerID
		{
			get
			{
                if (m_DataloggerID == null)
                {
                    return m_DataloggerID;
                }
                else
                {
                    return m_DataloggerID.Trim();
                }
			}
            set { m_DataloggerID = value; }
		}

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public string Street
		{
			get { return m_Street; }
			set { m_Street = value; }
		}

		public string Zip
		{
			get { return m_Zip; }
			set { m_Zip = value; }
		}

		public string City
		{
			get { return m_City; }
			set { m_City = value; }
		}

		public DBCountry Country
		{
			get { return m_Country; }
			set { m_Country = value; }
		}

		public DBStates State
		{
			get { return m_State; }
			set { m_State = value; }
		}

		public DateTime ActivationDate
		{
			get { return m_ActivationDate; }
			set { m_ActivationDate = value; }
		}

		public DateTime UpdateDate
		{
			get { return m_UpdateDate; }
			set { m_UpdateDate = value; }
		}

		public int UpdateUser
		{
			get { return m_UpdateUser; }
			set { m_UpdateUser = value; }
		}

		/// <summary>
		/// Backing list shared by Devices and by the FindDevice helpers, which read the field
		/// directly; both paths see the same list, and only this class or subclasses can replace
		/// it.
		/// </summary>
		private IList<DBDevice> _devices = new List<DBDevice>();
		public IList<DBDevice> Devices
		{
			get { return _devices; }
			protected set { _devices = value; }
		}

        /// <summary>
        /// Adds up KWPeak over every device in Devices; with no devices the result is 0.0, and two
        /// devices of 3.5 and 1.5 give 5.0.
        /// </summary>
        public double TotalWp
        {
            get
            {
                // The local variable shadows the property name; it only holds the running sum.
                double TotalWp = 0.0;
                foreach (DBDevice device in this.Devices)
                {
                    TotalWp += device.KWPeak;
                }
                return TotalWp;
            }
        }

        /// <summary>
        /// Builds a new list on every call, so adding to the result does not change Devices.
        /// </summary>
        public IList<DBDevice> InverterDevices
        {
            get
            {
                IList<DBDevice> _devices = new List<DBDevice>();

                foreach (DBDevice _device in this.Devices)
                {
                    // A device qualifies only if it has at least one channel description at the
                    // "detail" level and its DeviceGroup equals one of the five listed names; the
                    // comparison is exact and case-sensitive, and devices keep their order from
                    // Devices.
                    if (_device.GetChannelDescriptionsByLevel("detail").Count != 0)
                    {
                        if (_device.DeviceGroup.Equals("Wechselrichter") ||
							_device.DeviceGroup.Equals("ZentralWechselrichter") ||
							_device.DeviceGroup.Equals("Wechselrichter_IGPlus_1Phasig") ||
							_device.DeviceGroup.Equals("Wechselrichter_IGPlus_2Phasig") ||
							_device.DeviceGroup.Equals("Wechselrichter_IGPlus_3Phasig"))
                        {
                            _devices.Add(_device);
                        }
                    }
                }

                return _devices;
            }
        }

        /// <summary>
        /// Collects devices whose DeviceGroup is exactly "Sensorkarte", in list order, into a new
        /// list on each call.
        /// </summary>
        public IList<DBDevice> SensorDevices
        {
            get
            {
                IList<DBDevice> _devices = new List<DBDevice>();

                try
                {
                    foreach (DBDevice _device in this.Devices)
                    {
                        if (_device.DeviceGroup.Equals("Sensorkarte"))
                        {
                            _devices.Add(_device);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any exception during the scan empties the partial result, so a caller gets
                    // an empty list both when there are no sensors and when the scan failed.
                    _devices.Clear();
                }

                return _devices;
            }
        }

		public double YieldFactor
		{
			get { return m_YieldFactor; }
			set { m_YieldFactor = value; }
		}

		public IList ImportLog
		{
			get { return m_ImportLog; }
			set { m_ImportLog = value; }
		}

        public bool IsYieldServiceActive
		{
			get { return m_IsYieldServiceActive; }
			set { m_IsYieldServiceActive = value; }
		}

        public bool IsServiceMailActive
		{
			get { return m_IsServiceMailActive; }
			set { m_IsServiceMailActive = value; }
		}

        public string EnergyReportStatus
        {
            get { return m_EnergyReportStatus; }
            set { m_EnergyReportStatus = value; }
        }

        public string ServiceSMS
        {
            get { return m_ServiceSMS; }
            set { m_ServiceSMS = value; }
        }

        public string ServiceFax
        {
            get { return m_ServiceFax; }
            set { m_ServiceFax = value; }
        }

		public IList ServiceMails
		{
			get { return m_ServiceMails; }
			set { m_ServiceMails = value; }
		}	
		
        public double YieldDeviance
        {
            get { return m_YieldDeviance; }
            set { m_YieldDeviance = value; }
        }

        public double ThresHold
        {
            get { return m_ThresHold; }
            set { m_ThresHold = value; }
        }

        public IList ConnectionStrings
        {
            get { return m_ConnectionStrings; }
            set { m_ConnectionStrings = value; }
        }

        public string ServiceSMSCountryCode
        {
            get { return m_ServiceSMSCountryCode; }
            set { m_ServiceSMSCountryCode = value; }
        }

        public string ServiceSMSAreaCode
        {
            get { return m_ServiceSMSAreaCode; }
            set { m_ServiceSMSAreaCode = value; }
        }

        public string ServiceFaxCountryCode
        {
            get { return m_ServiceFaxCountryCode; }
            set { m_ServiceFaxCountryCode = value; }
        }

        public string ServiceFaxAreaCode
        {
            get { return m_ServiceFaxAreaCode; }
            set { m_ServiceFaxAreaCode = value; }
        }

        public double Multiplicator
        {
            get { return m_Multiplicator; }
            set { m_Multiplicator = value; }
        }

        public int Offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

		public DBLanguage ServiceLanguage
		{
			get { return m_ServiceLanguage; }
			set { m_ServiceLanguage = value; }
		}	
		
        public bool IsDeleted
        {
            get { return m_IsDeleted; }
            set { m_IsDeleted = value; }
        }
        public DateTime DeleteDate
        {
            get { return m_DeleteDate; }
            set { m_DeleteDate = value; }
        }
		
		public string Masterpassword
		{
            get { return m_Masterpassword; }
            set { m_Masterpassword = value; }
        }
		
        public string Settingspassword
        {
			get { return m_Settingspassword; }
			set { m_Settingspassword = value; }
        }
		
		/// <summary>
		/// Kontruktor für DBPVSystem
		/// </summary>
		/// <returns>
		/// <see cref="DBPVSystem"/> A <see cref="DBPVSystem"/>
		/// </returns>		
	    public DBPVSystem()
	    {
	    	WireUpEntities();
	    }

        private void WireUpEntities()
	    {
	    }
		
         /// <summary>
        /// Finde einen DBDevice mit nodeType, und deviceType.
        /// </summary>
        /// <param name="nodeType">
        /// <see cref="System.String"/> nodeType
        /// </param>
        /// <param name="deviceType">
        /// <see cref="System.String"/> deviceType
        /// </param>
        /// <returns>
        /// <see cref="DBDevice"/> A <see cref="DBDevice"/>
        /// </returns>
        public DBDevice FindDevice(string nodeType, string deviceType)
        {
            // Returns the first device whose NodeType and DeviceType both match exactly, or null
            // when none does.
            foreach (DBDevice _device in _devices)
            {
                if (_device.NodeType.Equals(nodeType) && _device.DeviceType.Equals(deviceType))
                {
                    return _device;
                }
            }
            return null;
        }

        /// <summary>
        /// Findet einen DBDevice mit nodeType
        /// </summary>
        /// <param name="nodeType">
        /// <see cref="System.String"/> nodeType
        /// </param>
        /// <returns>
        /// <see cref="DBDevice"/> A <see cref="DBDevice"/>
        /// </returns>
        public DBDevice FindDeviceByNodeType(string nodeType)
		{
			// Matches on NodeType alone, so when several devices share a node type the one
			// earliest in the list wins.
			foreach (DBDevice _device in _devices)
			{
				if (_device.NodeType.Equals(nodeType))
				{
					return _device;
				}
			}
			return null;
		}

        /// <summary>
        /// Finde einen DBDevice mit DeviceID
        /// </summary>
        /// <param name="DeviceID">
        /// <see cref="System.Int32"/> DeviceID
        /// </param>
        /// <returns>
        /// <see cref="DBDevice"/> A <see cref="DBDevice"/>
        /// </returns>
		public DBDevice FindDevice(int DeviceID)
		{
			// Compares the device ID with the given value and returns the first match or null.
			foreach (DBDevice _device in _devices)
			{
				if (_device.ID == DeviceID)
				{
					return _device;
				}
			}
			return null;
		}

        /// <summary>
        /// Findet einen DBDevice anhand nodeType, deviceType oder dessen DeviceGroup
        /// </summary>
        /// <param name="nodeType">
        /// <see cref="System.String"/> nodeType
        /// </param>
        /// <param name="deviceType">
        /// <see cref="System.String"/> deviceType
        /// </param>
        /// <param name="deviceGroup">
        /// <see cref="System.String"/> deviceGroup
        /// </param>
        /// <returns>
        /// <see cref="DBDevice"/> A <see cref="DBDevice"/>
        /// </returns>
		public DBDevice FindDevice(string nodeType, string deviceType, string deviceGroup)
		{
			// Each device is tested for a type match first and a group match second, but the loop
			// returns on the first device meeting either test; so if device A matches only by
			// group and comes before device B that matches by type, A is returned.
			foreach (DBDevice _device in _devices)
			{
				if (_device.NodeType.Equals(nodeType) && _device.DeviceType.Equals(deviceType))//eingener Sensor
				{
					return _device;
				}
				else if (_device.NodeType.Equals(nodeType) && _device.DeviceGroup.Equals(deviceGroup))//einQ-Man
				{
					return _device;
				}
			}
			return null;
		}

        /// <summary>
        /// Findet einen DBDevice mit einer ChannelID
        /// </summary>
        /// <param name="ChannelID">
        /// <see cref="System.Int32"/> ChannelID
        /// </param>
        /// <returns>
        /// <see cref="DBDevice"/> A <see cref="DBDevice"/>
        /// </returns>
		public DBDevice FindDeviceByChannelID(int ChannelID)
		{
			// Asks each device, through the Devices property, whether it owns a channel
			// description with the given ID and returns the first one that does, or null.
			foreach (DBDevice _device in this.Devices)
			{
                if (_device.GetChannelDescriptionByChannelID(ChannelID) != null)
                {
                    return _device;
                }
			}
			return null;
		}

        /// <summary>
        /// Fügt einen Role hinzu
        /// </summary>
        /// <param name="user">
        /// <see cref="DBUser"/> user
        /// </param>
        /// <param name="parent">
        /// <see cref="DBUser"/> parent
        /// </param>
        /// <param name="role">
        /// <see cref="DBRole"/> role
        /// </param>
        /// <returns>
        /// <see cref="PVSystemRoleNode"/> A <see cref="PVSystemRoleNode"/>
        /// </returns>
		public PVSystemRoleNode AddRoleNode(DBUser user, DBUser parent, DBRole role)
		{
            // Users are matched by ID only; when the user already has a node, only its role is
            // replaced and its ParentUser stays as it was, so calls through here keep at most one
            // node per user.
            foreach (PVSystemRoleNode RoleNode in this.UsersRole)
            {
				//Gleicher User
				if(RoleNode.User.ID == user.ID)
				{
					RoleNode.Role = role;
					return RoleNode;
				}
			}
			// No node exists for this user yet, so a new node with user, parent and role is
			// appended to UsersRole and returned.
			PVSystemRoleNode node = new PVSystemRoleNode();
			node.User = user;
			node.ParentUser = parent;
			node.Role = role;
		    UsersRole.Add(node);
			return node;
		}

        /// <summary>
        /// Entfernt einen Role Node
        /// </summary>
        /// <param name="user">
        /// <see cref="DBUser"/> user
        /// </param>
        /// <param name="role">
        /// <see cref="DBRole"/> role
        /// </param>
        public void RemoveRoleNode(DBUser user, DBRole role)
		{
			// Removes only a node whose user ID and role ID both match; if none matches the list
			// is left unchanged.
			foreach (PVSystemRoleNode RoleNode in this.UsersRole)
			{
                if (RoleNode.User.ID == user.ID && RoleNode.Role.ID == role.ID)
                {
                    // The return right after Remove ends the foreach before it would step on to
                    // the modified list.
                    this.UsersRole.Remove(RoleNode);
                    return;
                }
            }
		}


        /// <summary>
        /// Prüft ob der User der Anlage zugeordnet ist
        /// </summary>
        /// <param name="user">
        /// <see cref="DBUser"/> user
        /// </param>
        /// <returns>
        /// <see cref="Boolean"/> A <see cref="Boolean"/>
        /// </returns>
        public Boolean IsUserAssigned(DBUser user)
        {
            // A node counts only while its user is not marked deleted, so a deleted user reads as
            // unassigned even though the node remains in the list.
            foreach (PVSystemRoleNode userNode in this.UsersRole)
            {
                if (userNode.User.ID == user.ID && !userNode.User.IsDeleted)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Pruft ob er schon der Besitzer der Anlage ist.
        /// </summary>
        /// <param name="user">
        /// <see cref="DBUser"/> user
        /// </param>
        /// <returns>
        /// <see cref="Boolean"/> A <see cref="Boolean"/>
        /// </returns>
       public Boolean IsOwner(DBUser user)
        {
            foreach (PVSystemRoleNode userNode in this.UsersRole)
            {
                // The role name must equal "Owner" exactly, case included, and deleted users never
                // count as owner.
                if (userNode.User.ID == user.ID && userNode.Role.Name.Equals("Owner") && !userNode.User.IsDeleted)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Liefert den Owner der DBPv Anlage wenn vorhanden
        /// </summary>
        /// <returns>
        /// <see cref="DBUser"/> A <see cref="DBUser"/>
        /// </returns>
        public DBUser GetOwner()
        {
            // Returns the user of the first node in list order with the "Owner" role and a
            // non-deleted user; with several such nodes the later ones are never reached, and with
            // none the result is null.
            foreach (PVSystemRoleNode userNode in this.UsersRole)
            {
                if (userNode.Role.Name.Equals("Owner") && !userNode.User.IsDeleted)
                {
                    return userNode.User;
                }
            }
            return null;
        }
	}
	
	/// <summary>
	/// Hilfsklasse für RoleNode 
	/// </summary>
	public class PVSystemRoleNode
	{
		/// <summary>
		/// Plain in-memory holder linking a user, the user's parent and a role; unlike DBRoleNode
		/// it has no ID and no reference back to a PV system.
		/// </summary>
		private DBUser m_ParentUser;
		private DBRole m_Role;
		private DBUser m_User;
		
	    
	    public DBUser ParentUser
	    {
	        get { return m_ParentUser; }
	        set { m_ParentUser = value; }
	    }

	    
	    public DBRole Role
	    {
	        get { return m_Role; }
	        set { m_Role = value; }
	    }

	    
	    public DBUser User
	    {
	        get { return m_User; }
	        set { m_User = value; }
	    }
	}

    /// <summary>
    /// Data access for channel descriptions; its session and ConvertToGenericList come from
    /// GenericNHibernateDao.
    /// </summary>
    public class ChannelDescriptionNHibernate : GenericNHibernateDao<DBChannelDescription, int>, IChannelDescriptionDao
    {
        /// <summary>
        /// Liefert alle Channelbeschreibungen zu dem Device
        /// </summary>
        /// <param name="DeviceID">
        /// <see cref="System.Int32"/> DeviceID
        /// </param>
        /// <returns>
        /// <see cref="List`DBChannelDescription`"/> A <see cref="List`DBChannelDescription`"/>
        /// </returns>
        public IList<DBChannelDescription> QueryChannelDesc(int DeviceID)
        {
            // The query text comes from the mapping under this name and must declare a parameter
            // named "deviceID"; the untyped IList from List() is then turned into a typed list.
            IQuery query = session.GetNamedQuery("DBChannelDescription.queryChannelDesc");
            query.SetParameter("deviceID", DeviceID);
            IList list = query.List();
            return ConvertToGenericList(list);
        }
    }
}

namespace UnitTest.Database.Dao
{
    /// <summary>
    /// Short description of ServiceMailDaoTest.
    /// </summary>
    [TestFixture]
    [Category("Database Tests")]
    public class ServiceMailDaoTest
    {
        private IDaoFactory daoFactory;
        private IServiceMailsDao Dao;
        private DBServiceMails DBObject;
        private IList<DBServiceMails> DBObjectList;

    	/// <summary>
    	/// Runs once before all tests of the fixture, so every test shares one open transaction and
    	/// the same DAO instance.
    	/// </summary>
    	[OneTimeSetUp]
    	public void Setup()
    	{
			Torvavel.Solar.DatCom.Database.NHibernateSessionManager.Instance.BeginTransaction();
	    	daoFactory = new NHibernateDaoFactory();
			Dao = daoFactory.GetServiceMailsDao();
    	}

        [Test]
        public void TestGetById()
        {
        	// Relies on a service-mail row with ID 5 already existing in the database; the test
        	// fails if it is absent.
        	DBObject = Dao.GetById(5, false);

            Assert.AreEqual(5, DBObject.ID);
        }

        [Test]
        public void TestGetAll()
        {
        	// Passes as long as GetAll returns a list, even an empty one.
        	DBObjectList = Dao.GetAll();

            Assert.IsNotNull(DBObjectList);
        }

    	/// <summary>
    	/// Rolls back the transaction opened in Setup, so nothing the tests wrote is kept.
    	/// </summary>
    	[OneTimeTearDown]
    	public void Dispose()
    	{
            Torvavel.Solar.DatCom.Database.NHibernateSessionManager.Instance.RollbackTransaction();
		}
    }
}

namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// Domain object for DBRole
    /// </summary>
    [Serializable]
    public class DBRoleNode : DomainObject<int>
    {
        /// <summary>
        /// Persistent counterpart of PVSystemRoleNode with its own ID and an explicit reference to
        /// the PV system.
        /// </summary>
        DBUser m_ParentUser;
        DBRole m_Role;
        DBUser m_User;
        DBPVSystem m_PVSystem;
        
	    
	    public DBUser ParentUser
	    {
	        get { return m_ParentUser; }
	        set { m_ParentUser = value; }
	    }

	    
	    public DBUser User
	    {
	        get { return m_User; }
	        set { m_User = value; }
	    }

	    
	    public DBRole Role
	    {
	        get { return m_Role; }
	        set { m_Role = value; }
	    }
        
	    
	    public DBPVSystem PVSystem
	    {
	        get { return m_PVSystem; }
	        set { m_PVSystem = value; }
	    }
    }

    /// <summary>
    /// Domain object for DBServiceMails
    /// </summary>
    [Serializable]
    public class DBServiceMails : DomainObject<int>
    {
        private string m_Name;
        private bool m_IsActive;
        private DBPVSystem m_PVSystem;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public bool IsActive
        {
            get { return m_IsActive; }
            set { m_IsActive = value; }
        }

        public DBPVSystem PVSystem
        {
            get { return m_PVSystem; }
            set { m_PVSystem = value; }
        }

    }

    /// <summary>
    /// Domain object for DBCountry
    /// </summary>
    [Serializable]
    public class DBCountry : DomainObject<int>
    {
        private string m_Name;
        private string m_ISOCode;
        /// <summary>
        /// Activity is kept as an int rather than a bool, so callers have to compare it with a
        /// number.
        /// </summary>
        private int m_IsActive;
        private string m_ResID;
		private IList m_States;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        public string ISOCode
        {
            get { return m_ISOCode; }
            set { m_ISOCode = value; }
        }
        public int IsActive
        {
            get { return m_IsActive; }
            set { m_IsActive = value; }
        }
        public string ResID
        {
            get { return m_ResID; }
            set { m_ResID = value; }
        }
        public IList States
        {
            get { return m_States; }
            set { m_States = value; }
        }
    }

	/// <summary>
	/// Domain object for DBConnection
	/// </summary>
	[Serializable]
	public class DBConnection : DomainObject<int>
	{
        private string m_ConnectionType;
        private string m_ConnectionObject;
        private DBPVSystem m_PVSystem;
        private string m_comment;

        public string ConnectionType
        {
            get { return m_ConnectionType; }
            set { m_ConnectionType = value; }
        }

        public string ConnectionObject
        {
            get { return m_ConnectionObject; }
            set { m_ConnectionObject = value; }
        }

        public DBPVSystem PVSystem
        {
            get { return m_PVSystem; }
            set { m_PVSystem = value; }
        }

        public string Comment
        {
            get { return m_comment; }
            set { m_comment = value; }
        }

	}
}

namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Dokumentation der Klasse LogYearValuesNHibernate
	/// </summary>
	public class LogYearValuesNHibernate : GenericNHibernateDao<DBLogYearValues,DBLogYearValuesID>, ILogYearValuesDao
	{  
		/// <summary>
		/// Liefert alle Eigenschaften zu dem Device nach Datum Start und ende
		/// </summary>
		/// <param name="ChannelID">
		/// <see cref="System.Int32"/> ChannelID
		/// </param>
        /// <param name="LogStart">
        /// <see cref="System.DateTime"/> LogStart
        /// </param>
        /// <param name="LogEnd">
        /// <see cref="System.DateTime"/> LogEnd
        /// </param>
		/// <returns>
		/// <see cref="List`DBLogYearValues`"/> A <see cref="List`DBLogYearValues`"/>
		/// </returns>
		public IList<DBLogYearValues> QueryDeviceValues(int ChannelID, DateTime LogStart, DateTime LogEnd)
		{
            // Binds the channel and both ends of the date range to the named query and converts
            // the untyped result to a typed list.
            IQuery query = session.GetNamedQuery("DBLogYearValues.queryDeviceValues");
			query.SetParameter("channelID", ChannelID);
			query.SetParameter("logDatumStart", LogStart);
            query.SetParameter("logDatumEnde", LogEnd);
			IList list = query.List();
			
			return ConvertToGenericList(list);
		}
		
        /// <summary>
        /// Fragt den höchsten Wert aller Kanalwerte eines Channels hab
        /// </summary>
        /// <param name="ChannelID">
        /// <see cref="System.Int32"/> ChannelID
        /// </param>
        /// <returns>
        /// <see cref="System.Double"/> A <see cref="System.Double"/>
        /// </returns>
        public Double QueryMaxvalue(int ChannelID)
        {
            // Starts at -1 so the method returns -1 when the query yields no row; when it yields
            // several, the loop keeps the last one.
            Double maxValue = -1;
            IQuery query = session.GetNamedQuery("DBLogYearValues.queryMaxValue");
			query.SetParameter("channelID", ChannelID);	
            try
            {
                IList list = query.List();
                foreach (Double max in list)
                {
                    maxValue = max;
                }
            }
            catch (NotFoundException)
            {
                throw;
            }
            return maxValue;
        }

        /// <summary>
        /// Fragt den jüngsten exsistierenden LogDatum ab
        /// </summary>
        /// <param name="ChannelID">
        /// <see cref="System.Int32"/> ID des Devicechannels
        /// </param>
        /// <returns>
        /// <see cref="System.DateTime"/> A <see cref="System.DateTime"/>
        /// </returns>
        public DateTime QueryMinDate(int ChannelID)
        {
			// Stays at default(DateTime), which is DateTime.MinValue, when the query returns no
			// row; otherwise the last row read is returned.
			DateTime LogDatum = new DateTime();
            IQuery query = session.GetNamedQuery("DBLogYearValues.queryMinDate");
			query.SetParameter("channelID", ChannelID);
            try
            {
                IList list = query.List();
                foreach (DateTime max in list)
                {
                    LogDatum = max;
                }
            }
            	catch (NotFoundException)
            	{
            	    // The NotFoundException is replaced by a new one whose message carries the
            	    // query's ToString text.
            	    throw new NotFoundException("No values for the query found! Query: " + query.ToString());
            	}
            return LogDatum;
        }
        
        /// <summary>
        /// Liefert das maximum an Logwerten zu einem Channelt
        /// </summary>
        /// <param name="ChannelID">
        /// <see cref="System.Int32"/> ID des Devicechannels
        /// </param>
        /// <returns>
        /// <see cref="System.DateTime"/> A <see cref="System.DateTime"/>
        /// </returns>
        public DateTime QueryMaxDate(int ChannelID)
        {
			// Same pattern as QueryMinDate, but any exception here, not only NotFoundException, is
			// turned into a NotFoundException with the query text, and the original exception is
			// not attached.
			DateTime LogDatum = new DateTime();
            IQuery query = session.GetNamedQuery("DBLogYearValues.queryMaxDate");
			query.SetParameter("channelID", ChannelID);
            try
            {
                IList list = query.List();
                foreach (DateTime max in list)
                {
                    LogDatum = max;
                }
            }
            catch (Exception)
            {
                throw new NotFoundException("No values for the query found! Query: " + query.ToString());
            }
            return LogDatum;
        }
        
        /// <summary>
        /// Liefert den Minimalen Durchschnittswert eines Eingegebenen Kanals
        /// </summary>
        /// <param name="ChannelID">
        /// <see cref="System.Int32"/> ID des Devicechannels
        /// </param>
        /// <returns>
        /// <see cref="System.Double"/> A <see cref="System.Double"/>
        /// </returns>
        public double QueryMinAvgValue(int ChannelID)
        {
            // Returns -1 when the query yields no row; otherwise the last row read.
            Double value = -1;
            IQuery query = session.GetNamedQuery("DBLogYearValues.queryMinAvgValue");
			query.SetParameter("channelID", ChannelID);
            try
            {
                IList list = query.List();
                foreach (Double max in list)
                {
                    value = max;
                }
            }
            catch (NotFoundException)
            {
                throw new NotFoundException("No values for the query found! Query: " + query.ToString());
            }
            return value;
        }
        
        /// <summary>
        /// Liefert den Maximalen Durchschnittswert eines Channels
        /// </summary>
        /// <param name="ChannelID">
        /// <see cref="System.Int32"/> ID des Devicechannels
        /// </param>
        /// <returns>
        /// <see cref="System.Double"/> A <see cref="System.Double"/>
        /// </returns>
        public double QueryMaxAvgValue(int ChannelID)
        {
            // Starts at 0 rather than -1, so an empty result looks the same as a real maximum
            // average of 0; any exception is again turned into a NotFoundException.
            Double value = 0;
            IQuery query = session.GetNamedQuery("DBLogYearValues.queryMaxAvgValue");
			query.SetParameter("channelID", ChannelID);
            try
            {
                IList list = query.List();
                foreach (Double max in list)
                {
                    value = max;
                }
            }
            catch (Exception)
            {
                throw new NotFoundException("No values for the query found! Query: " + query.ToString());
            }
            return value;
        }

        /// <summary>
        /// Liest die Jahreswerte zu der PV Anlage und dem Channel im Zeitraum aus
        /// </summary>
        /// <param name="PVSystemID">
        /// <see cref="System.Int32"/> ID der PVSystemanlage
        /// </param>
        /// <param name="ChannelID">
        /// <see cref="System.Int32"/> ChannelID
        /// </param>
        /// <param name="LogStart">Startzeitpunkt</param>
        /// <param name="LogEnd">Endzeitpunkt</param>
        /// <returns>
        /// <see cref="IList"/> A <see cref="IList"/>
        /// </returns>
        public IList QueryParkYearValues(int PVSystemID, int ChannelID,  DateTime LogStart, DateTime LogEnd)
        {
            // Returns the raw untyped list; the parameter names here are capitalised differently
            // from the other queries and must match this named query exactly.
            IQuery query = session.GetNamedQuery("DBLogYearValues.queryParkYearValues");
			query.SetParameter("PVSystemID", PVSystemID);
			query.SetParameter("ChannelID", ChannelID);
			query.SetParameter("logDatumStart", LogStart);
            query.SetParameter("logDatumEnde", LogEnd);
			IList list = query.List();
            return list;
        }

        /// <summary>
        /// Gibt die LogValues in Chartfähiger Form zurück
        /// </summary>
        /// <param name="PVSystemID">
        /// <see cref="System.Int32"/> Die ID der PVAnlage, bei -1 wird auf alle PVAnlagen zugegriffen
        /// </param>
        /// <param name="ChannelID">ChannelsID</param>
        /// <param name="LogStart">Startzeitpunkt</param>
        /// <param name="LogEnd">Endzeitpunkt</param>
        /// <returns>Liste mit Typ ChartValuesObject</returns>
        public List<ChartValuesObject> QueryChartValues(int PVSystemID, int ChannelID, DateTime LogStart, DateTime LogEnd)
        {    
            IQuery query;
            // -1 selects the query over all PV systems, which takes no PVSystemID parameter; any
            // other value picks the per-system query and binds PVSystemID.
            if (PVSystemID == -1)
            {
                 query = session.GetNamedQuery("DBLogYearValues.queryChartValues");
            }
            else
            {
                query = session.GetNamedQuery("DBLogYearValues.queryParkChartValues");
                query.SetParameter("PVSystemID", PVSystemID);
            }
            query.SetParameter("channelID", ChannelID);
            query.SetParameter("logDatumStart", LogStart);
            query.SetParameter("logDatumEnde", LogEnd);
            List<ChartValuesObject> returnList = new List<ChartValuesObject>();
		    // Each row is cast to ChartValuesObject by the foreach, so the named query must
		    // produce that type or an InvalidCastException is thrown.
		    foreach (ChartValuesObject _val in query.List())
		    {
			    returnList.Add(_val);
		    }
		    return returnList;
        }

        /// <summary>
        /// Liefert den Monat als ChartValues für einen Channel
        /// </summary>
        /// <param name="ChannelID">Channel ID</param>
        /// <param name="LogStart">Beginndatum für den Monat</param>
        /// <param name="LogEnd">Enddatum im Monat</param>
        /// <returns>Liste von ChartValues</returns>
        public List<ChartValuesObject> QueryChartValues(int ChannelID, DateTime LogStart, DateTime LogEnd)
        {
            // Shortcut for the all-systems form: passing -1 as PVSystemID selects the query across
            // every PV system.
            return QueryChartValues(-1, ChannelID, LogStart, LogEnd);
        }
	}
}

namespace UnitTest.Database.Dao
{
    /// <summary>
    /// Short description of StatesDAOTest.
    /// </summary>
    [TestFixture]
    [Category("Database Tests")]
    public class StatesDaoTest
    {
        private IDaoFactory daoFactory;
        private IStatesDao Dao;
        private DBStates DBObject;
        private IList<DBStates> DBObjectList;
	
    	/// <summary>
    	/// Opens one transaction for the whole fixture; TestInsert's row is therefore discarded by
    	/// the rollback in Dispose.
    	/// </summary>
    	[OneTimeSetUp]
    	public void Setup()
    	{
			Torvavel.Solar.DatCom.Database.NHibernateSessionManager.Instance.BeginTransaction();
	    	daoFactory = new NHibernateDaoFactory();
			Dao = daoFactory.GetStatesDao();
    	}
    	
    	[Test]
    	public void TestInsert()
    	{
    		DBStates State = new DBStates();
    		State.Name = "NEWSTATE";
    		State.Code = "NS";
    		// Relies on a country with ID 134 existing; the test has no assertion and passes as
    		// long as lookup and Save do not throw.
    		State.Country = daoFactory.GetCountryDao().GetById(134, false);
    		Dao.Save(State);
    	}
    	
        [Test]
        public void TestGetById()
        {	
        	// Relies on a state row with ID 1 already existing.
        	DBObject = Dao.GetById(1, false);
        	
            Assert.AreEqual(1, DBObject.ID);
        }

        
        [Test]
        public void TestGetAll()
        {	
        	DBObjectList = Dao.GetAll();
        	
            Assert.IsNotNull(DBObjectList);
        }

    	[OneTimeTearDown]
    	public void Dispose()
    	{
            Torvavel.Solar.DatCom.Database.NHibernateSessionManager.Instance.RollbackTransaction();
		}
    }

}

namespace Torvavel.Solar.DatCom.Database.UnitTest
{
	/// <summary>
	/// Testklasse für LogMonthValuesDao
	/// </summary>
	[TestFixture]
    [Category("Database Tests")]
	public class LogMonthValuesDaoTest
	{
        private IDaoFactory daoFactory;
        private ILogMonthValuesDao Dao;
        private DBLogMonthValues DBObject;
        private IList<DBLogMonthValues> DBObjectList;
		private DBLogMonthValuesID ID;
	
    	/// <summary>
    	/// Order attributes make TestInsert, TestUpdate, TestGetById and TestDelete run in that
    	/// sequence; NUnit runs tests with an Order attribute before those without one, so the
    	/// other two tests run after TestDelete.
    	/// </summary>
    	[OneTimeSetUp]
    	public void Setup()
    	{
            NHibernateSessionManager.Instance.BeginTransaction();
	    	daoFactory = new NHibernateDaoFactory();
			Dao = daoFactory.GetLogMonthValuesDao();
			// One key object is shared by the tests that insert, update, read and delete its row,
			// in their Order.
			ID = new DBLogMonthValuesID();
			ID.ChannelID = 0;
			ID.LogDate = new DateTime(2009, 11, 14, 0, 0, 0);
    	}
    	
    	[Test, Order(1)]
    	public void TestInsert()
    	{
    		DBLogMonthValues Value = new DBLogMonthValues();
    		Value.ID = ID;
    		Value.MaxValue = 2.4849;
            Value.MinValue = 0.0129;
            Value.AvgValue = 1.5865;
            Value.SumValue = 63.4601;
    		Dao.Save(Value);
			// Pushes the new row through the DAO so that TestUpdate, run next, can load it by the
			// shared key.
			Dao.CommitChanges();
    	}
    	
    	[Test, Order(2)]
    	public void TestUpdate()
    	{
            // Loads the row TestInsert saved, so this test fails if run alone or before
            // TestInsert.
            DBLogMonthValues Value = Dao.GetById(ID, false);    	
    		Value.ID = ID;
    		Value.MaxValue = 100.2;
            Value.MinValue = 2;
            Value.AvgValue = 51;
            Value.SumValue = 500;
    		Dao.Update(Value);
			Dao.CommitChanges();
    	}
    	
        [Test, Order(3)]
        public void TestGetById()
        {	
            DBObject = Dao.GetById(ID, false);
        	
            Assert.IsNotNull(DBObject);
        }
        
		[Test]
        public void TestNotFoundException()
        {	
			// A local key shadows the shared field; channel 99 is expected to have no row, so
			// GetById must throw NotFoundException.
			DBLogMonthValuesID ID = new DBLogMonthValuesID();
			ID.LogDate = new DateTime(2006, 11, 16);
			ID.ChannelID = 99;
            
            Assert.Throws<NotFoundException>(() => DBObject = Dao.GetById(ID, false));

        }
        
    	[Test]
    	public void TestEqualAndUpdate()
    	{
			// Uses a separate local key, not the shared one, and expects a row for it to already
			// exist in the database.
			DBLogMonthValuesID ID = new DBLogMonthValuesID();
			ID.LogDate = new DateTime(2006, 11, 16);
			ID.ChannelID = 0;
			DBLogMonthValues dbvalue = Dao.GetById(ID, false);
			DBLogMonthValues Value = new DBLogMonthValues();
            Value.ID = ID;
            Value.MaxValue = 100;
            Value.MinValue = 100;
            Value.AvgValue = 100;
            Value.SumValue = 100;
    		// Only when the loaded row differs from the new values is an update sent.
    		if (!dbvalue.Equals(Value))
    		{
				// The loaded instance is evicted first because an NHibernate session refuses to
				// associate a second instance with the same identifier, which Update of the new
				// object would otherwise try to do.
				Dao.Evict(dbvalue);
    			Dao.Update(Value);
    		}
			Dao.CommitChanges();
    	}    	
    	
    	
    	
    	[Test, Order(4)]
    	public void TestDelete()
    	{
			// Deletes the row TestInsert added under the shared key.
			DBLogMonthValues Value = Dao.GetById(ID, false);
			Dao.Delete(Value);
			Dao.CommitChanges();
    	}    	
    }
}
    

namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// Datenzugriff für PVAnlagen
    /// </summary>
    public class PVSystemNHibernate : GenericNHibernateDao<DBPVSystem,int>, IPVSystemDao
    {		
		/// <summary>
		/// Liefert eine Liste der PVAnlagen zu der User ID
		/// </summary>
		/// <param name="UserID">
		/// <see cref="System.Int32"/> A <see cref="System.Int32"/>
		/// </param>
		/// <returns>
		/// <see cref="IList`DBPVSystem`"/> A <see cref="IList`DBPVSystem`"/>
		/// </returns>
        public IList<DBPVSystem> GetPVSystemsFromUser(int UserID)
        {
        	// Runs the "DBPVSystem.ByOwner" named query with the user's ID and returns the
        	// matching PV systems as a typed list.
        	IQuery query = session.GetNamedQuery("DBPVSystem.ByOwner");
            query.SetParameter("UserID", UserID);
            IList list = query.List();
            return ConvertToGenericList(list);
        }

        /// <summary>
        /// Liefert die PVAnlage die von der DataloggerID abgefragt wird
        /// </summary>
        /// <param name="DataloggerID">DataloggerID</param>
        /// <returns>Objekt PVSystem</returns>
        public DBPVSystem GetByDataloggerID(string DataloggerID)
		{
			IQuery query = session.GetNamedQuery("DBPVSystem.ByDataloggerID");
            query.SetParameter("DataloggerID", DataloggerID);
            IList list = query.List();
            // More than one row for a datalogger ID throws NonUniqueResultException carrying the
            // row count; exactly one row is returned, and no rows give null.
            if (list.Count > 1)
            {
                throw new NonUniqueResultException(list.Count);
            }
            else if (list.Count > 0)
            {
                return (DBPVSystem)list[0];
            }
            else
            {
                return null;
            }
		}

        /// <summary>
        /// Liefert den letzen vollständigen (nicht aktuellen) 15 Min Import
        /// </summary>
        /// <param name="PVSystemID">
        /// <see cref="System.Int32"/> PVSystemID
        /// </param>
        /// <returns>
        /// <see cref="DBImport"/> A <see cref="DBImport"/>
        /// </returns>
        public DBImport GetLastDownload(int PVSystemID)
        {
            IQuery query = session.GetNamedQuery("DBImport.GetLastDownload");
            query.SetParameter("PVSystemID", PVSystemID);
            // Limits the result to one row, so the first row in the named query's own ordering is
            // returned, or null when the query finds none.
            query.SetMaxResults(1);
            IList list = query.List();
            if (list.Count > 0)
            {
                return (DBImport)list[0];
            }
            else
            {
                return null;
            }
        }

    }

}
