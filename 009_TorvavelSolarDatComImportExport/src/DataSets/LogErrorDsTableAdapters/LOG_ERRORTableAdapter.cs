/*
 * Moves LOG_ERROR rows between the database and LOG_ERRORDataTable through the Fill and Execute
 * methods inherited from MySqlTableAdapter, passing every value as a named parameter. One column
 * list, Columns, serves both the SELECT and the INSERT, so the columns read and the columns
 * written are the same. Delete matches a row by five key columns only.
 */
using System;

namespace Torvavel.Solar.DatCom.ImportExport.DataSets.LogErrorDsTableAdapters
{
    /// <summary>
    /// TableAdapter of LogErrorDs.LOG_ERROR (MySqlTableAdapter). The export reads the errors of a
    /// device, the import inserts them under the new device ID, DeleteSystem deletes them.
    /// </summary>
    public class LOG_ERRORTableAdapter : MySqlTableAdapter
    {
        /// <summary>
        /// The INSERT pairs these names with its VALUES placeholders by position. A column added or
        /// moved here must be added or moved at the same place in the VALUES list of Insert.
        /// </summary>
        private const string Columns = "FK_DEVICE_ID, LOG_DATUM, FEHLER_NUMMER, KANAL_ID, LOG_JAHR, LOG_MONAT, LOG_TAG, FEHLER_TYP, " +
            "FEHLER_GERAETE_TYP, FEHLER_SUBDEVICE, FEHLER_MSG_SENDEN, FEHLER_MSG_SENDEDATUM, INSERT_TIMESTAMP, UPDATE_TIMESTAMP, " +
            "UPDATE_USERID, FEHLER_ZUSATZINFO, DATALOGGER_ID, FEHLER_ART, FEHLER_ZUSATZINFO_TYP, LOGFILE_POSITION, RES_ID, " +
            "STRINGCONTROL_SUBNT, FEHLER_ERRORMESSAGE_EX";

        /// <summary>
        /// The errors of one device logged on the days from begin to end, both days included (the
        /// callers pass the export range's days at midnight).
        /// </summary>
        public virtual LogErrorDs.LOG_ERRORDataTable GetLogErrors(DateTime begin, DateTime end, decimal deviceID)
        {
            // begin.Date and end.Date.AddDays(1) widen the range to whole days with an exclusive
            // upper bound. Begin at 14:30 on day D becomes D 00:00, and end at 09:00 on day E
            // becomes E+1 00:00. An error logged at 23:59:59 on E is therefore included, and one
            // at E+1 00:00 is not.
            return Fill(new LogErrorDs.LOG_ERRORDataTable(),
                "SELECT " + Columns + " FROM LOG_ERROR WHERE FK_DEVICE_ID = @deviceID AND LOG_DATUM >= @begin AND LOG_DATUM < @endNextDay",
                "@deviceID", deviceID, "@begin", begin.Date, "@endNextDay", end.Date.AddDays(1));
        }

        /// <summary>
        /// FK_DEVICE_ID, LOG_DATUM, FEHLER_NUMMER and STRINGCONTROL_SUBNT are plain decimal and
        /// DateTime, so a caller must supply them. The nullable parameters and the strings may be
        /// null.
        /// </summary>
        public virtual int Insert(decimal FK_DEVICE_ID, DateTime LOG_DATUM, decimal FEHLER_NUMMER, decimal? KANAL_ID, decimal? LOG_JAHR,
            decimal? LOG_MONAT, decimal? LOG_TAG, decimal? FEHLER_TYP, string FEHLER_GERAETE_TYP, string FEHLER_SUBDEVICE,
            decimal? FEHLER_MSG_SENDEN, DateTime? FEHLER_MSG_SENDEDATUM, DateTime? INSERT_TIMESTAMP, DateTime? UPDATE_TIMESTAMP,
            decimal? UPDATE_USERID, string FEHLER_ZUSATZINFO, string DATALOGGER_ID, decimal? FEHLER_ART, string FEHLER_ZUSATZINFO_TYP,
            string LOGFILE_POSITION, string RES_ID, decimal STRINGCONTROL_SUBNT, decimal? FEHLER_ERRORMESSAGE_EX)
        {
            // The placeholders are bound by name, so the order of the name and value pairs after
            // the SQL does not matter. What does matter is that the VALUES list follows the order
            // of Columns.
            return Execute("INSERT INTO LOG_ERROR (" + Columns + ") VALUES (@FK_DEVICE_ID, @LOG_DATUM, @FEHLER_NUMMER, @KANAL_ID, " +
                "@LOG_JAHR, @LOG_MONAT, @LOG_TAG, @FEHLER_TYP, @FEHLER_GERAETE_TYP, @FEHLER_SUBDEVICE, @FEHLER_MSG_SENDEN, " +
                "@FEHLER_MSG_SENDEDATUM, @INSERT_TIMESTAMP, @UPDATE_TIMESTAMP, @UPDATE_USERID, @FEHLER_ZUSATZINFO, @DATALOGGER_ID, " +
                "@FEHLER_ART, @FEHLER_ZUSATZINFO_TYP, @LOGFILE_POSITION, @RES_ID, @STRINGCONTROL_SUBNT, @FEHLER_ERRORMESSAGE_EX)",
                "@FK_DEVICE_ID", FK_DEVICE_ID, "@LOG_DATUM", LOG_DATUM, "@FEHLER_NUMMER", FEHLER_NUMMER, "@KANAL_ID", KANAL_ID,
                "@LOG_JAHR", LOG_JAHR, "@LOG_MONAT", LOG_MONAT, "@LOG_TAG", LOG_TAG, "@FEHLER_TYP", FEHLER_TYP,
                "@FEHLER_GERAETE_TYP", FEHLER_GERAETE_TYP, "@FEHLER_SUBDEVICE", FEHLER_SUBDEVICE, "@FEHLER_MSG_SENDEN", FEHLER_MSG_SENDEN,
                "@FEHLER_MSG_SENDEDATUM", FEHLER_MSG_SENDEDATUM, "@INSERT_TIMESTAMP", INSERT_TIMESTAMP, "@UPDATE_TIMESTAMP", UPDATE_TIMESTAMP,
                "@UPDATE_USERID", UPDATE_USERID, "@FEHLER_ZUSATZINFO", FEHLER_ZUSATZINFO, "@DATALOGGER_ID", DATALOGGER_ID,
                "@FEHLER_ART", FEHLER_ART, "@FEHLER_ZUSATZINFO_TYP", FEHLER_ZUSATZINFO_TYP, "@LOGFILE_POSITION", LOGFILE_POSITION,
                "@RES_ID", RES_ID, "@STRINGCONTROL_SUBNT", STRINGCONTROL_SUBNT, "@FEHLER_ERRORMESSAGE_EX", FEHLER_ERRORMESSAGE_EX);
        }

        /// <summary>
        /// Deletes the row given by its original values. The row is found by its key (FK_DEVICE_ID,
        /// LOG_DATUM, FEHLER_NUMMER, FEHLER_SUBDEVICE, STRINGCONTROL_SUBNT); the other values are
        /// taken as the caller has them (DeleteSystem passes null for several of them).
        /// </summary>
        public virtual int Delete(decimal Original_FK_DEVICE_ID, DateTime Original_LOG_DATUM, decimal Original_FEHLER_NUMMER,
            decimal? Original_KANAL_ID, decimal? Original_LOG_JAHR, decimal? Original_LOG_MONAT, decimal? Original_LOG_TAG,
            decimal? Original_FEHLER_TYP, string Original_FEHLER_GERAETE_TYP, string Original_FEHLER_SUBDEVICE,
            decimal? Original_FEHLER_MSG_SENDEN, DateTime? Original_FEHLER_MSG_SENDEDATUM, DateTime? Original_INSERT_TIMESTAMP,
            DateTime? Original_UPDATE_TIMESTAMP, decimal? Original_UPDATE_USERID, string Original_FEHLER_ZUSATZINFO,
            string Original_DATALOGGER_ID, decimal? Original_FEHLER_ART, string Original_FEHLER_ZUSATZINFO_TYP,
            string Original_LOGFILE_POSITION, string Original_RES_ID, decimal Original_STRINGCONTROL_SUBNT,
            decimal? Original_FEHLER_ERRORMESSAGE_EX)
        {
            // A row is deleted only if all five key columns equal the given values. Several rows
            // sharing that key would all be deleted.
            return Execute("DELETE FROM LOG_ERROR WHERE FK_DEVICE_ID = @FK_DEVICE_ID AND LOG_DATUM = @LOG_DATUM AND " +
                "FEHLER_NUMMER = @FEHLER_NUMMER AND FEHLER_SUBDEVICE = @FEHLER_SUBDEVICE AND STRINGCONTROL_SUBNT = @STRINGCONTROL_SUBNT",
                "@FK_DEVICE_ID", Original_FK_DEVICE_ID, "@LOG_DATUM", Original_LOG_DATUM, "@FEHLER_NUMMER", Original_FEHLER_NUMMER,
                "@FEHLER_SUBDEVICE", Original_FEHLER_SUBDEVICE, "@STRINGCONTROL_SUBNT", Original_STRINGCONTROL_SUBNT);
        }
    }
}
