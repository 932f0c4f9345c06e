using System;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Dialect;
using System.Security.Cryptography; 

using Torvavel.Solar.DatCom.Database;
using System.Collections;
using System.Collections.Generic;

using log4net;

namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// NHibernate specific Factory to create new NHibernate specific
    /// DAO objects for Reading or writing.
    /// </summary>
    public class NHibernateDaoFactory : IDaoFactory
    {
        #region Custom Dao of Factory
        /// <summary>
        /// NHibernate Custom Dao object for Language
        /// </summary>
        public class LanguageDaoNHibernate : GenericNHibernateDao<DBLanguage, int>, ILanguageDao
        {
        }

        /// <summary>
        /// NHibernate Custom Dao object for Country
        /// </summary>
        public class CountryDaoNHibernate : GenericNHibernateDao<DBCountry, int>, ICountryDao
        {
        }

        /// <summary>
        /// NHibernate Custom Dao object for Import
        /// </summary>
        public class ImportNHibernate : GenericNHibernateDao<DBImport, int>, IImportDao
        {
        }

        /// <summary>
        /// NHibernate Custom Dao object for Device
        /// </summary>
        public class DeviceNHibernate : GenericNHibernateDao<DBDevice, int>, IDeviceDao
        {
        }
        /// <summary>
        /// NHibernate Custom Dao object for LogError
        /// </summary>
        public class LogErrorNHibernate : GenericNHibernateDao<DBLogError, DBLogErrorID>, ILogErrorDao
        {
            /// <summary>
            /// Runs the named query "DBLogError.querySMSError" for one device between LogStart and
            /// LogEnd. The parameter names must match the names used in the mapping.
            /// </summary>
            public IList<DBLogError> QueryDeviceWerte(int DeviceID, DateTime LogStart, DateTime LogEnd)
            {
                // The query name and the parameter names below are looked up in the mapping files
                // by their exact text.
                IQuery q = session.GetNamedQuery("DBLogError.querySMSError");
                q.SetParameter("deviceID", DeviceID);
                q.SetParameter("logDatumStart", LogStart);
                q.SetParameter("logDatumEnde", LogEnd);
                IList objects = q.List();

                // Turns the untyped result list from NHibernate into a typed list.
                return ConvertToGenericList(objects);
            }

            /// <summary>
            /// Returns all error entries of one device through the named query
            /// "DBLogError.queryAllErrors".
            /// </summary>
            public IList<DBLogError> QueryDeviceErrors(int DeviceID)
            {
                IQuery q = session.GetNamedQuery("DBLogError.queryAllErrors");
                q.SetParameter("deviceID", DeviceID);
                IList objects = q.List();

                return ConvertToGenericList(objects);
            }
        }
       

        /// <summary>
        /// NHibernate Custom Dao object for SWTimeZone
        /// </summary>
        public class SWTimeZoneNHibernate : GenericNHibernateDao<DBSWTimeZone, int>, ISWTimeZoneDao
        {
        }
        /// <summary>
        /// NHibernate Custom Dao object for ModuleType
        /// </summary>
        public class ModuleTypeNHibernate : GenericNHibernateDao<DBModuleType, int>, IModuleTypeDao
        {
        }

        /// <summary>
        /// NHibernate Custom Dao object for ServiceMails
        /// </summary>
        public class ServiceMailsNHibernate : GenericNHibernateDao<DBServiceMails, int>, IServiceMailsDao
        {
        }

        /// <summary>
        /// NHibernate Custom Dao object for Connection
        /// </summary>
        public class ConnectionNHibernate : GenericNHibernateDao<DBConnection, int>, IConnectionDao
        {
        }

        /// <summary>
        /// NHibernate Custom Dao object for Currency
        /// </summary>
        public class CurrencyNHibernate : GenericNHibernateDao<DBCurrency, int>, ICurrencyDao
        {
        }


        /// <summary>
        /// NHibernate Custom Dao object for States
        /// </summary>
        public class StatesNHibernate : GenericNHibernateDao<DBStates, int>, IStatesDao
        {
        }

        /// <summary>
        /// NHibernate Custom Dao object for LogMinMax
        /// </summary>
        public class LogMinMaxNHibernate : GenericNHibernateDao<DBLogMinMaxValues, int>, ILogMinMaxValuesDao
        {
        }
        /// <summary>
        /// NHibernate Custom Dao object for AutoDownload
        /// </summary>
        public class AutoDownloadNHibernate : GenericNHibernateDao<DBAutoDownload, int>, IAutoDownloadDao
        {
        }

        /// <summary>
        /// Dao for energy report mails. Only the last report per PV system is queried here.
        /// </summary>
        public class EngergyReportNHibernate : GenericNHibernateDao<DBEnergyReport, int>, IEnergyReportDao
        {
            /// <summary>
            /// Returns the first row of the named query, or null when the PV system has no report.
            /// Which row comes first depends on the ordering in the query.
            /// </summary>
            public DBEnergyReport QueryLastSendDate(int PVSystemID)
            {
                IQuery q = session.GetNamedQuery("DBEnergyReport.queryLastSendDate");
                q.SetParameter("PVSystemID", PVSystemID);
                IList objects = q.List();

                // An empty result yields null rather than an exception.
                if (objects.Count > 0)
                    return (DBEnergyReport)objects[0];
                else
                    return null;
            }
        }

        /// <summary>
        /// Dao for energy comparisons. Each device and date is expected to have at most one entry.
        /// </summary>
        public class EnergyComparisonNHibernate : GenericNHibernateDao<DBEnergyComparison, int>, IEnergyComparisonDao
        {
            /// <summary>
            /// Returns the single comparison for a device and date, or null when there is none.
            /// </summary>
            public DBEnergyComparison GetByDeviceDate(int DeviceID, DateTime LogDate)
            {
                IQuery q = session.GetNamedQuery("DBEnergyComparison.queryDeviceDate");
                q.SetParameter("DeviceID", DeviceID);
                q.SetParameter("LogDate", LogDate);
                IList objects = q.List();
                // More than one match breaks the uniqueness rule, so a NonUniqueResultException is
                // thrown with the count, for example 2.
                if (objects.Count > 1)
                    throw new NHibernate.NonUniqueResultException(objects.Count);
                else if (objects.Count > 0)
                    return (DBEnergyComparison)objects[0];
                else
                    return null;
            }
        }

        #endregion

        #region IDaoFactory Members
        /// <summary>
        /// Returns the custom Dao object for the EnergyComparison table
        /// </summary>
        public IEnergyComparisonDao GetEnergyComparison()
        {
            // Every call returns a new Dao instance. The Dao holds no state of its own apart from
            // what its base class provides.
            return new EnergyComparisonNHibernate();
        }


        /// <summary>
        /// Returns the custom Dao object for the EnergyReport table.
        /// </summary>
        public IEnergyReportDao GetEnergyReportDao()
        {
            return new EngergyReportNHibernate();
        }


        /// <summary>
        /// Returns the custom Dao object for the Language table
        /// </summary>
        public ILanguageDao GetLanguageDao()
        {
            return new LanguageDaoNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the Country table
        /// </summary>
        public ICountryDao GetCountryDao()
        {
            return new CountryDaoNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the Role table
        /// </summary>
        public IRoleDao GetRoleDao()
        {
            return new RoleDaoNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the PVSystem table
        /// </summary>
        public IPVSystemDao GetPVSystemDao()
        {
            return new PVSystemNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the Device table
        /// </summary>
        public IDeviceDao GetDeviceDao()
        {
            return new DeviceNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the User table
        /// </summary>
        public IUserDao GetUserDao()
        {
            return new UserNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the RoleNode table
        /// </summary>
        public IRoleNodeDao GetRoleNodeDao()
        {
            return new RoleNodeNHibernateDao();
        }

        /// <summary>
        /// Returns the custom Dao object for the LogError table
        /// </summary>
        public ILogErrorDao GetLogErrorDao()
        {
            return new LogErrorNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the LogDayValues table
        /// </summary>
        public ILogDayValuesDao GetLogDayValuesDao()
        {
            return new LogDayValuesNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the LogDetailValues table
        /// </summary>
        public ILogDetailValuesDao GetLogDetailValuesDao()
        {
            return new LogDetailValuesNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the LogMonthValues table
        /// </summary>
        public ILogMonthValuesDao GetLogMonthValuesDao()
        {
            return new LogMonthValuesNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the LogYearValues table
        /// </summary>
        public ILogYearValuesDao GetLogYearValuesDao()
        {
            return new LogYearValuesNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the SWTimeZone table
        /// </summary>
        public ISWTimeZoneDao GetSWTimeZoneDao()
        {
            return new SWTimeZoneNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the ModuleType table
        /// </summary>
        public IModuleTypeDao GetModuleTypeDao()
        {
            return new ModuleTypeNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the ServiceMails table
        /// </summary>
        public IServiceMailsDao GetServiceMailsDao()
        {
            return new ServiceMailsNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the Connection table
        /// </summary>
        public IConnectionDao GetConnectionDao()
        {
            return new ConnectionNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the ChannelDescription table
        /// </summary>
        public IChannelDescriptionDao GetChannelDescriptionDao()
        {
            return new ChannelDescriptionNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the State table
        /// </summary>
        public IStatesDao GetStatesDao()
        {
            return new StatesNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the Currency table
        /// </summary>
        public ICurrencyDao GetCurrencyDao()
        {
            return new CurrencyNHibernate();
        }
        
        /// <summary>
        /// Returns the custom Dao object for the LogMinMax table
        /// </summary>
        public ILogMinMaxValuesDao GetLogMinMaxValuesDao()
        {
            return new LogMinMaxNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the Import table
        /// </summary>
        public IImportDao GetImport()
        {
            return new ImportNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the ThreeDaysDetail table.
        /// </summary>
        public IThreeDaysDetailDao GetThreeDaysDetailDao()
        {
            return new ThreeDaysDetailNHibernate();
        }

        /// <summary>
        /// Returns the custom Dao object for the AutoDownload table
        /// </summary>
        public IAutoDownloadDao GetAutoDownloadDao()
        {
            return new AutoDownloadNHibernate();
        }
        #endregion
    }
}
