/*
 * Writes one row through the adapter's InsertCommand by copying forty-five arguments, in a fixed
 * order, into that command's parameter collection and then running it. Each argument goes to the
 * parameter index that matches its position in the signature, so the signature and the command's
 * parameter order must stay in step. Three string arguments are required and throw
 * ArgumentNullException when null. The other strings and every nullable value become DBNull.Value
 * when absent, while two plain decimals are written as given. The connection is opened only when
 * needed and closed afterwards only if it was Closed on entry.
 */
namespace Torvavel.Solar.DatCom.ImportExport.DataSets.PVSystemDsTableAdapters {

    public partial class ANLAGETableAdapter : global::System.ComponentModel.Component {

        /// <summary>
        /// Returns whatever ExecuteNonQuery reports for the insert, which for a plain INSERT is the
        /// count of rows affected. The method keeps no state of its own beyond the Adapter's
        /// InsertCommand and its Connection. Values set on that command's parameters stay there
        /// after the call and are overwritten by the next Insert. The attributes mark this as the
        /// default insert method for data-bound designers and tell the debugger to treat it as
        /// non-user code.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode()]
        [global::System.ComponentModel.Design.HelpKeywordAttribute("vs.data.TableAdapter")]
        [global::System.ComponentModel.DataObjectMethodAttribute(global::System.ComponentModel.DataObjectMethodType.Insert, true)]
        public virtual int Insert(string DATALOGGER_ID, string NAME, string STRASSE, string ORT, global::System.Nullable<decimal> FK_STATE_ID, decimal FK_COUNTRY_ID, global::System.Nullable<global::System.DateTime> INBETRIEBNAHMEDATUM, global::System.Nullable<global::System.DateTime> UPDATE_DATUM, global::System.Nullable<decimal> UPDATE_USERID, global::System.Nullable<decimal> ERTRAG_FAKTOR, string MODULHERSTELLER, string MODULTYP, global::System.Nullable<decimal> MODULNEIGUNG, string AUSRICHTUNG, string TELEFONNUMMER, string BETREIBER, string EMAIL, global::System.Nullable<decimal> FK_ZEITZONE_ID, string BILDPFAD, global::System.Nullable<decimal> STATUS_ERTRAGSVERGLEICH, global::System.Nullable<decimal> STATUS_SERVICEMAIL, string STATUS_ENERGIEREPORT, string SERVICE_SMS, string SERVICE_FAX, global::System.Nullable<decimal> ERTRAGSABWEICHUNG, global::System.Nullable<decimal> SCHWELLWERT, global::System.Nullable<decimal> FK_WAEHRUNG_ID, string TELEFONNUMMER_VORWAHL, string SERVICE_FAX_VORWAHL, string TELEFONNUMMER_LAND, string SERVICE_FAX_LAND, string SERVICE_SMS_VORWAHL, string SERVICE_SMS_LAND, global::System.Nullable<decimal> FK_SERVICE_LANGUAGE_ID, global::System.Nullable<decimal> MULTIPLIKATOR, global::System.Nullable<decimal> OFFSET, string PLZ, decimal IS_DELETED, global::System.Nullable<global::System.DateTime> DELETEDATE, string MASTERPASSWORD, string SETTINGSPASSWORD, global::System.Nullable<decimal> AUTO_DOWNLOAD, global::System.Nullable<decimal> STATUS_SOLARWEB, string SOLARWEB_MAIL, string TEXT) {
            // DATALOGGER_ID is required, so null throws before anything else happens. Checks and
            // assignments run strictly in order: a throw here leaves no parameter set by this
            // call, but a later throw (as for SOLARWEB_MAIL) leaves the earlier parameters already
            // filled.
            if ((DATALOGGER_ID == null)) {
                throw new global::System.ArgumentNullException("DATALOGGER_ID");
            }
            else {
                // Position 0 in the parameter collection belongs to DATALOGGER_ID, and each later
                // argument takes the next index, up to 44 for TEXT. Adding or removing a column
                // shifts every index after it.
                this.Adapter.InsertCommand.Parameters[0].Value = ((string)(DATALOGGER_ID));
            }
            // NAME is the second required string. Only null is rejected, so an empty string passes
            // this check and is stored as empty.
            if ((NAME == null)) {
                throw new global::System.ArgumentNullException("NAME");
            }
            else {
                this.Adapter.InsertCommand.Parameters[1].Value = ((string)(NAME));
            }
            // Optional strings map null to DBNull.Value so the column receives SQL NULL, but an
            // empty string is not treated as null. Example: STRASSE = null sets
            // Parameters[2].Value to DBNull.Value, while STRASSE = "" stores "".
            if ((STRASSE == null)) {
                this.Adapter.InsertCommand.Parameters[2].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[2].Value = ((string)(STRASSE));
            }
            if ((ORT == null)) {
                this.Adapter.InsertCommand.Parameters[3].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[3].Value = ((string)(ORT));
            }
            // Nullable decimals use the opposite test: when HasValue is true the boxed value is
            // written, otherwise DBNull. Example: FK_STATE_ID = 7 sets Parameters[4] to the
            // decimal 7, and FK_STATE_ID = null sets it to DBNull.Value.
            if ((FK_STATE_ID.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[4].Value = ((object)(FK_STATE_ID.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[4].Value = global::System.DBNull.Value;
            }
            // FK_COUNTRY_ID is a non-nullable decimal, so there is no null branch. A caller cannot
            // request NULL for this column, and 0 is written as 0.
            this.Adapter.InsertCommand.Parameters[5].Value = ((object)(FK_COUNTRY_ID));
            // Dates follow the same HasValue pattern as the decimals. The DateTime is passed
            // through unchanged, with no conversion of kind or time zone in this method.
            if ((INBETRIEBNAHMEDATUM.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[6].Value = ((object)(INBETRIEBNAHMEDATUM.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[6].Value = global::System.DBNull.Value;
            }
            if ((UPDATE_DATUM.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[7].Value = ((object)(UPDATE_DATUM.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[7].Value = global::System.DBNull.Value;
            }
            if ((UPDATE_USERID.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[8].Value = ((object)(UPDATE_USERID.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[8].Value = global::System.DBNull.Value;
            }
            if ((ERTRAG_FAKTOR.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[9].Value = ((object)(ERTRAG_FAKTOR.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[9].Value = global::System.DBNull.Value;
            }
            if ((MODULHERSTELLER == null)) {
                this.Adapter.InsertCommand.Parameters[10].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[10].Value = ((string)(MODULHERSTELLER));
            }
            if ((MODULTYP == null)) {
                this.Adapter.InsertCommand.Parameters[11].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[11].Value = ((string)(MODULTYP));
            }
            if ((MODULNEIGUNG.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[12].Value = ((object)(MODULNEIGUNG.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[12].Value = global::System.DBNull.Value;
            }
            if ((AUSRICHTUNG == null)) {
                this.Adapter.InsertCommand.Parameters[13].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[13].Value = ((string)(AUSRICHTUNG));
            }
            if ((TELEFONNUMMER == null)) {
                this.Adapter.InsertCommand.Parameters[14].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[14].Value = ((string)(TELEFONNUMMER));
            }
            if ((BETREIBER == null)) {
                this.Adapter.InsertCommand.Parameters[15].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[15].Value = ((string)(BETREIBER));
            }
            if ((EMAIL == null)) {
                this.Adapter.InsertCommand.Parameters[16].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[16].Value = ((string)(EMAIL));
            }
            if ((FK_ZEITZONE_ID.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[17].Value = ((object)(FK_ZEITZONE_ID.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[17].Value = global::System.DBNull.Value;
            }
            if ((BILDPFAD == null)) {
                this.Adapter.InsertCommand.Parameters[18].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[18].Value = ((string)(BILDPFAD));
            }
            if ((STATUS_ERTRAGSVERGLEICH.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[19].Value = ((object)(STATUS_ERTRAGSVERGLEICH.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[19].Value = global::System.DBNull.Value;
            }
            if ((STATUS_SERVICEMAIL.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[20].Value = ((object)(STATUS_SERVICEMAIL.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[20].Value = global::System.DBNull.Value;
            }
            // STATUS_ENERGIEREPORT is taken as a string even though the neighbouring STATUS_
            // values are nullable decimals. It therefore uses the null-to-DBNull string branch
            // rather than a HasValue test.
            if ((STATUS_ENERGIEREPORT == null)) {
                this.Adapter.InsertCommand.Parameters[21].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[21].Value = ((string)(STATUS_ENERGIEREPORT));
            }
            if ((SERVICE_SMS == null)) {
                this.Adapter.InsertCommand.Parameters[22].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[22].Value = ((string)(SERVICE_SMS));
            }
            if ((SERVICE_FAX == null)) {
                this.Adapter.InsertCommand.Parameters[23].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[23].Value = ((string)(SERVICE_FAX));
            }
            if ((ERTRAGSABWEICHUNG.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[24].Value = ((object)(ERTRAGSABWEICHUNG.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[24].Value = global::System.DBNull.Value;
            }
            if ((SCHWELLWERT.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[25].Value = ((object)(SCHWELLWERT.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[25].Value = global::System.DBNull.Value;
            }
            if ((FK_WAEHRUNG_ID.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[26].Value = ((object)(FK_WAEHRUNG_ID.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[26].Value = global::System.DBNull.Value;
            }
            if ((TELEFONNUMMER_VORWAHL == null)) {
                this.Adapter.InsertCommand.Parameters[27].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[27].Value = ((string)(TELEFONNUMMER_VORWAHL));
            }
            if ((SERVICE_FAX_VORWAHL == null)) {
                this.Adapter.InsertCommand.Parameters[28].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[28].Value = ((string)(SERVICE_FAX_VORWAHL));
            }
            if ((TELEFONNUMMER_LAND == null)) {
                this.Adapter.InsertCommand.Parameters[29].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[29].Value = ((string)(TELEFONNUMMER_LAND));
            }
            if ((SERVICE_FAX_LAND == null)) {
                this.Adapter.InsertCommand.Parameters[30].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[30].Value = ((string)(SERVICE_FAX_LAND));
            }
            if ((SERVICE_SMS_VORWAHL == null)) {
                this.Adapter.InsertCommand.Parameters[31].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[31].Value = ((string)(SERVICE_SMS_VORWAHL));
            }
            if ((SERVICE_SMS_LAND == null)) {
                this.Adapter.InsertCommand.Parameters[32].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[32].Value = ((string)(SERVICE_SMS_LAND));
            }
            if ((FK_SERVICE_LANGUAGE_ID.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[33].Value = ((object)(FK_SERVICE_LANGUAGE_ID.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[33].Value = global::System.DBNull.Value;
            }
            if ((MULTIPLIKATOR.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[34].Value = ((object)(MULTIPLIKATOR.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[34].Value = global::System.DBNull.Value;
            }
            if ((OFFSET.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[35].Value = ((object)(OFFSET.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[35].Value = global::System.DBNull.Value;
            }
            if ((PLZ == null)) {
                this.Adapter.InsertCommand.Parameters[36].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[36].Value = ((string)(PLZ));
            }
            // IS_DELETED, like FK_COUNTRY_ID, is a plain decimal and always receives the caller's
            // value. DELETEDATE, set next, is optional and separate, so nothing in this method
            // ties a date to the flag.
            this.Adapter.InsertCommand.Parameters[37].Value = ((object)(IS_DELETED));
            if ((DELETEDATE.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[38].Value = ((object)(DELETEDATE.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[38].Value = global::System.DBNull.Value;
            }
            if ((MASTERPASSWORD == null)) {
                this.Adapter.InsertCommand.Parameters[39].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[39].Value = ((string)(MASTERPASSWORD));
            }
            if ((SETTINGSPASSWORD == null)) {
                this.Adapter.InsertCommand.Parameters[40].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[40].Value = ((string)(SETTINGSPASSWORD));
            }
            if ((AUTO_DOWNLOAD.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[41].Value = ((object)(AUTO_DOWNLOAD.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[41].Value = global::System.DBNull.Value;
            }
            if ((STATUS_SOLARWEB.HasValue == true)) {
                this.Adapter.InsertCommand.Parameters[42].Value = ((object)(STATUS_SOLARWEB.Value));
            }
            else {
                this.Adapter.InsertCommand.Parameters[42].Value = global::System.DBNull.Value;
            }
            // SOLARWEB_MAIL is the third and last required argument. When it is null, the
            // exception comes after parameters 0 to 42 are assigned but before the connection is
            // touched, so nothing reaches the database.
            if ((SOLARWEB_MAIL == null)) {
                throw new global::System.ArgumentNullException("SOLARWEB_MAIL");
            }
            else {
                this.Adapter.InsertCommand.Parameters[43].Value = ((string)(SOLARWEB_MAIL));
            }
            // TEXT fills the final slot, index 44, and becomes DBNull when null.
            if ((TEXT == null)) {
                this.Adapter.InsertCommand.Parameters[44].Value = global::System.DBNull.Value;
            }
            else {
                this.Adapter.InsertCommand.Parameters[44].Value = ((string)(TEXT));
            }
            // The state is captured before any change so the finally block can tell whether the
            // connection was Closed when this call began.
            global::System.Data.ConnectionState previousConnectionState = this.Adapter.InsertCommand.Connection.State;
            // ConnectionState is a flags enumeration, so this test masks out the Open bit instead
            // of comparing for equality. A connection that is Open alongside another flag counts
            // as open and is used as is. Example: a caller that opened the connection earlier can
            // share it across several Insert calls without reopening it.
            if (((this.Adapter.InsertCommand.Connection.State & global::System.Data.ConnectionState.Open) 
                        != global::System.Data.ConnectionState.Open)) {
                this.Adapter.InsertCommand.Connection.Open();
            }
            int returnValue;
            try {
                // ExecuteNonQuery runs the INSERT on whatever connection and transaction the
                // InsertCommand carries. A database error propagates to the caller, but only after
                // the finally block has run.
                returnValue = this.Adapter.InsertCommand.ExecuteNonQuery();
            }
            finally {
                // Close happens only when the connection started Closed, so a connection the
                // caller left open stays open. Example: Closed at entry leads to Open, execute,
                // then Close, even if the insert throws. Open at entry leads to neither Open nor
                // Close.
                if ((previousConnectionState == global::System.Data.ConnectionState.Closed)) {
                    this.Adapter.InsertCommand.Connection.Close();
                }
            }
            // The row count is returned only on success; on failure the exception propagates and
            // there is no return value.
            return returnValue;
        }
    }
}
#pragma warning restore 1591
