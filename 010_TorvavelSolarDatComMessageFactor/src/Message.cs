/*
 * Holds the context shared by all message types: a PV system, a date range, a default language and
 * an optional parent import. Every constructor except the one taking DoInit as false goes through
 * Init. Init reloads the PV system, language and import from the database by ID and attaches the
 * PV system to the current NHibernate session. Subclasses reach the database through the protected
 * DaoFactory. They use PVSystem, ParentImport and LanguageID to pick data and localisation.
 */
using System;
using System.Reflection;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Resource;
using log4net;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    public abstract class Message
    {
        #region MEMBERS

        /// <summary>
        /// The logger is static, so all message instances and subclasses share one logger named
        /// after Message.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region MODELS

        private Database.DBPVSystem m_PVSystem;

		private Database.DBLanguage m_DefaultLanguage;

		private DateTime m_StartDate;
        #region kf
        private DBImport m_ParentImport;
        #endregion
        private SenderProperties m_Properties;
        #endregion

        #region FACTORIES

        protected ISenderFactory senderFactory = new SenderFactory();
        protected NHibernateDaoFactory DaoFactory = new NHibernateDaoFactory();
		#endregion

		
        #region HELPER

        // Helper
        protected MailTextFactory mailText =
            MailTextFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.MailText.xml"));



        #endregion



        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// When DoInit is false, no database access happens: PVSystem and ParentImport stay null,
        /// and both dates are set to the current time.
        /// </summary>
        public Message(DBLanguage defaultLanguage,bool DoInit)
        {
            if (DoInit)
            {
                //By default the message is send for the current date
                Init(null, DateTime.Now, DateTime.Now, defaultLanguage, null);
            }
            else
            {
                m_StartDate = DateTime.Now;
                m_EndDate = DateTime.Now;
                m_DefaultLanguage = defaultLanguage;

            }
        }

        public Message(Database.DBPVSystem pvSystem, Database.DBLanguage defaultLanguage)
        {
            //By default the message is send for the current date
            Init(pvSystem, DateTime.Now, DateTime.Now, defaultLanguage, null);
        }

        public Message(DBLanguage defaultLanguage)
        {
            //By default the message is send for the current date
            Init(null, DateTime.Now, DateTime.Now, defaultLanguage, null);
        }
        
        public Message(Database.DBPVSystem pvSystem, DateTime startDate, DateTime endDate, Database.DBLanguage defaultLanguage)
        {
            Init(pvSystem, startDate, endDate, defaultLanguage, null);
        }

        /// <summary>
        /// Konstruktor mit dem kompletten Spektrum an Parameter
        /// </summary>
        public Message(Database.DBPVSystem pvSystem, DateTime startDate, DateTime endDate, Database.DBLanguage defaultLanguage, Database.DBImport parentImport)
        {
            Init(pvSystem, startDate, endDate, defaultLanguage, parentImport);
        }

        /// <summary>
        /// Each non-null argument is replaced by a copy loaded by ID through the DAOs. A null
        /// argument is stored as null.
        /// </summary>
        private void Init(Database.DBPVSystem pvSystem, DateTime startDate, DateTime endDate, Database.DBLanguage defaultLanguage, Database.DBImport parentImport)
        {
            if (pvSystem != null)
            {
                //Hole die Daten "frisch" aus der Datenbank
                m_PVSystem = DaoFactory.GetPVSystemDao().GetById(pvSystem.ID, false);
            }
            else
            {
                m_PVSystem = pvSystem;
            }

            // If Lock throws for any reason, the session is closed and construction carries on
            // without passing the exception on.
            try
            {
                //Nur wenn die Daten nicht als transient markiert sind dann anhängen
                NHibernateSessionManager.Instance.Lock(m_PVSystem);
            }
            catch (Exception)
            {
                NHibernateSessionManager.Instance.CloseSession();
            }

            // The dates are stored as given. Init does not check that endDate comes after
            // startDate.
            m_StartDate = startDate;
            m_EndDate = endDate;

            if (defaultLanguage != null)
            {
                //Hole die Daten "frisch" aus der Datenbank
                m_DefaultLanguage = DaoFactory.GetLanguageDao().GetById(defaultLanguage.ID, false);
            }
            else
            {
                m_DefaultLanguage = defaultLanguage;
            }

            if (parentImport != null)
            {
                //Hole die Daten "frisch" aus der Datenbank
                m_ParentImport = DaoFactory.GetImport().GetById(parentImport.ID, false);
            }
            else
            {
                m_ParentImport = parentImport;
            }


        }

        #endregion

        #region PROPERTIES

        public SenderProperties Properties
        {
            get { return m_Properties; }
            set { m_Properties = value; }
        }

        public DateTime StartDate
        {
            get { return m_StartDate; }
        }

        private DateTime m_EndDate;
        public DateTime EndDate
        {
            get { return m_EndDate; }
        }

        public virtual bool HasMessage
        {
            get { return true; }
        }

        protected Database.DBPVSystem PVSystem
        {
            get { return m_PVSystem; }
            set { m_PVSystem = value; }
        }

        protected DBImport ParentImport
        {
            get { return m_ParentImport; }
            set { m_ParentImport = value; }
        }

        /// <summary>
        /// Resolves the localisation in this order: the PV system's service language if it is set
        /// and not empty, otherwise the default language. For example, a service language with an
        /// empty Localisation falls back to the default. Both PVSystem and the default language
        /// must be set, or reading this property throws a NullReferenceException.
        /// </summary>
        protected string LanguageID
        {
            get
            {
                if (PVSystem.ServiceLanguage == null)
                {
                    return m_DefaultLanguage.Localisation;
                }
                else
                {
                    if (String.IsNullOrEmpty(PVSystem.ServiceLanguage.Localisation))
                    {
                        return m_DefaultLanguage.Localisation;
                    }
                    else
                    {
                        return PVSystem.ServiceLanguage.Localisation;
                    }
                }
            }
        }


        #endregion
    }
}
