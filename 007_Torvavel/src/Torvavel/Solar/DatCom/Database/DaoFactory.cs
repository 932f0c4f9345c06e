namespace Torvavel.Solar.DatCom.Database
{
    /// <summary>
    /// Kinds of chart value sets.
    /// </summary>
    public enum ChartValuesObjectType
    {
        /// <remarks/>
        Detail,

        /// <remarks/>
        Sum,

        /// <remarks/>
        Park,

        /// <remarks/>
        ThreeDaysPark,

        /// <remarks/>
        channelObject,

        /// <remarks/>
        systemObject,

        /// <remarks/>
        ThreeDays,
    }

    /// <summary>
    /// Abstract class for the DAO Factory.
    /// Implementations of this Factory return
    /// specific types of Dao's for reading or
    /// writing objects from a datastore.
    /// </summary>
    public interface IDaoFactory
    {
        /// <summary>
        /// Returns the specific Dao object for the Language table
        /// </summary>
        ILanguageDao GetLanguageDao();

        /// <summary>
        /// Returns the specific Dao object for the Country table
        /// </summary>
        ICountryDao GetCountryDao();

        /// <summary>
        /// Returns the specific Dao object for the Role table
        /// </summary>
        IRoleDao GetRoleDao();

        /// <summary>
        /// Returns the specific Dao object for the PVSystem table
        /// </summary>
        IPVSystemDao GetPVSystemDao();

        /// <summary>
        /// Returns the specific Dao object for the Device table
        /// </summary>
        IDeviceDao GetDeviceDao();

        /// <summary>
        /// Returns the specific Dao object for the User table
        /// </summary>
        IUserDao GetUserDao();

        /// <summary>
        /// Returns the specific Dao object for the RoleNode table
        /// </summary>
        IRoleNodeDao GetRoleNodeDao();

        /// <summary>
        /// Returns the specific Dao object for the LogError table
        /// </summary>
        ILogErrorDao GetLogErrorDao();

        /// <summary>
        /// Returns the specific Dao object for the LogDayValues table
        /// </summary>
        ILogDayValuesDao GetLogDayValuesDao();

        /// <summary>
        /// Returns the specific Dao object for the LogDetailValues table
        /// </summary>
        ILogDetailValuesDao GetLogDetailValuesDao();

        /// <summary>
        /// Returns the specific Dao object for the LogMonthValues table
        /// </summary>
        ILogMonthValuesDao GetLogMonthValuesDao();

        /// <summary>
        /// Returns the specific Dao object for the LogYearValues table
        /// </summary>
        ILogYearValuesDao GetLogYearValuesDao();

        /// <summary>
        /// Returns the specific Dao object for the SWTimeZone table
        /// </summary>
        ISWTimeZoneDao GetSWTimeZoneDao();

        /// <summary>
        /// Returns the specific Dao object for the ModuleType table
        /// </summary>
        IModuleTypeDao GetModuleTypeDao();

        /// <summary>
        /// Returns the specific Dao object for the ServiceMails table
        /// </summary>
        IServiceMailsDao GetServiceMailsDao();

        /// <summary>
        /// Returns the specific Dao object for the Connection table
        /// </summary>
        IConnectionDao GetConnectionDao();

        /// <summary>
        /// Returns the specific Dao object for the ChannelDescription table
        /// </summary>
        IChannelDescriptionDao GetChannelDescriptionDao();

        /// <summary>
        /// Returns the specific Dao object for the State table
        /// </summary>
        IStatesDao GetStatesDao();

        /// <summary>
        /// Returns the specific Dao object for the Currency table
        /// </summary>
        ICurrencyDao GetCurrencyDao();
       
        /// <summary>
        /// Returns the specefic Dao object for the LogMinMax table
        /// </summary>
        ILogMinMaxValuesDao GetLogMinMaxValuesDao();

        /// <summary>
        /// Returns the specific Dao object for the Import table
        /// </summary>
        IImportDao GetImport();

        /// <summary>
        /// Returns the specific Dao object for the ThreeDaysDetail table
        /// </summary>
        IThreeDaysDetailDao GetThreeDaysDetailDao();

        /// <summary>
        /// Returns the specific Dao object for the AutoDownload table
        /// </summary>
        IAutoDownloadDao GetAutoDownloadDao();

        /// <summary>
        /// Returns the specific Dao object for the EnergyReport table.
        /// </summary>
        IEnergyReportDao GetEnergyReportDao();

        /// <summary>
        /// Returns the specific Dao object for the EnergyComparison table.
        /// </summary>
        IEnergyComparisonDao GetEnergyComparison();
    }
}
