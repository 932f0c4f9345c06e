/*
 * Builds the rows of a service-message dataset for an inverter installation and, when the message
 * belongs to an import, also saves energy comparison records. Daily energy for each device comes
 * from the sum of channel 0. That sum is turned into specific yield (energy per kWp) and averaged
 * over the system's inverters. The caller then uses IsUnderYieldDeviance to compare each inverter
 * with the average and writes a DayValues row with FillDayValuesDataTable. Error logs for the day
 * become DayErrorValues rows. Every fill method registers the date in the Days table first, so a
 * date row exists before its dependent rows.
 */
using System;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Database;
using System.Net.Mail;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    class BLServiceMessageFunctions : Message
    {
		/// <summary>
		/// The dataset is shared by all fill methods of this instance and collects rows across
		/// calls. Replacing it through the setter throws away the rows already gathered.
		/// </summary>
		private DSServiceMessage m_DSServiceMessage = new DSServiceMessage();
		public DSServiceMessage DSServiceMessage
		{
			get { return m_DSServiceMessage; }
			set { m_DSServiceMessage = value; }
		}

        #region CONSTANTS

        private const string ERROR_DEVIATION = "ERROR_DEVIATION";
        private const string ERROR_FEEDIN = "ERROR_FEEDIN";

        #endregion

        /// <summary>
        /// This starts as true, so GetAvgkWp and FillStandardValuesDataTable include every
        /// inverter, whether or not it is monitored, until a caller sets Debug to false.
        /// </summary>
        bool DEBUG = true;

        public bool Debug
        {
            get { return DEBUG; }
            set { DEBUG = value; }
        }

        public BLServiceMessageFunctions(Database.DBPVSystem pvSystem, DateTime startDate, DateTime endDate, Database.DBLanguage defaultLanguage, Database.DBImport parentImport)
            : base(pvSystem, startDate, endDate, defaultLanguage, parentImport)
        {
        }

        public BLServiceMessageFunctions(Database.DBPVSystem pvSystem, DateTime startDate, DateTime endDate, Database.DBLanguage defaultLanguage)
            : base(pvSystem, startDate, endDate, defaultLanguage)
        {
        }


        /// <summary>
        /// Returns true when the inverter's specific yield is strictly below the average reduced by
        /// currentDeviance percent. A value equal to that threshold returns false.
        /// </summary>
        public bool IsUnderYieldDeviance(double currentkWp, double avgkWp, double currentDeviance)
        {
            // For example, avgkWp 4.5 and currentDeviance 20 give 4.5 × 0.8 = 3.6, so a currentkWp
            // of 3.5 returns true and 3.6 returns false. The threshold is rounded to two decimals
            // before the comparison.
            double limit = Math.Round(avgkWp * ((100 - currentDeviance) / 100) * 1, 2);


            if (limit > currentkWp)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the day's summed value for channel 0, or -1 as passed on from the query. Like
        /// GetCurrentkWp it returns -1 when channel 0 is missing.
        /// </summary>
        public double GetCurrentkWh(DateTime currentDate, Database.DBDevice currentDevice)
        {
            ILogDayValuesDao logDayValuesDao = DaoFactory.GetLogDayValuesDao();
            // Only channel 0 is read. A device without a description for that channel yields -1,
            // the same marker the query uses for missing data.
            DBChannelDescription channelDescription = currentDevice.GetChannelDescriptionByChannelID(0);
            if (channelDescription == null)
            {
                return -1;
            }
            double currentkWh = logDayValuesDao.QuerySumValue(channelDescription.ID, currentDate.Date);

            if (currentkWh == -1)
            {
                return -1;
            }
            else
            {
                if (currentkWh == 0)
                {
                    return currentkWh;
                }
                else
                {
					#region kf
                    return currentkWh;
				#endregion
                }
            }
        }

        /// <summary>
        /// The result is 0 or -1 when the day's sum is 0 or -1. Otherwise it is the sum divided by
        /// the device's KWPeak, so the two markers never go through the division.
        /// </summary>
        public double GetCurrentkWp(DateTime currentDate, Database.DBDevice currentDevice)
        {
            ILogDayValuesDao logDayValuesDao = DaoFactory.GetLogDayValuesDao();
            DBChannelDescription channelDescription = currentDevice.GetChannelDescriptionByChannelID(0);
            if (channelDescription == null)
            {
                return -1;
            }

            double currentkWh = logDayValuesDao.QuerySumValue(channelDescription.ID, currentDate.Date);

            if (currentkWh == -1)
            {
                return currentkWh;
            }
            else
            {
                if (currentkWh == 0)
                {
                    return currentkWh;
                }
                else
                {
					#region kf
                    // For example, 27 kWh on a 6 kWp inverter gives 4.5. If KWPeak is 0 and the
                    // sum is positive, the floating-point division gives infinity.
                    return Math.Round(currentkWh / currentDevice.KWPeak, 2);
					#endregion
                }
            }
        }

        /// <summary>
        /// Averages specific yield over the inverters that report a value. Inverters returning -1
        /// (no data) or 0 are left out of both the sum and the count. For example, values 4.0, 5.0
        /// and 0 give 9.0 / 2 = 4.5.
        /// </summary>
        public double GetAvgkWp(DateTime currentDate)
        {
            double sumkWp = 0;
            double nrINVs = 0;

            foreach (DBDevice iInv in PVSystem.InverterDevices)
            {
                if (iInv.IsMonitored || Debug)
                {
                    double tempkWp = GetCurrentkWp(currentDate, iInv);
                    if ((tempkWp != -1) && (tempkWp != 0))
                    {
                        sumkWp += tempkWp;
                        nrINVs++;
                    }
                }
            }
            // When no inverter contributes, nrINVs is 0. Returning 0 here avoids dividing by that
            // count.
            if (sumkWp == 0)
            {
                return 0;
            }
            else
            {
                return Math.Round((sumkWp / nrINVs), 2);
            }
        }

		/// <summary>
		/// Adds one DayValues row for a device and day. When the message belongs to an import, it
		/// also stores the same figures as an energy comparison record. On the import path, a day
		/// without data (-1) or a day that already has a comparison record for this device produces
		/// nothing. That keeps repeated runs for the same import and day from creating duplicates.
		/// </summary>
		public void FillDayValuesDataTable(DateTime currentDate, DBDevice currentDevice, double avgkWp, double currentkWp, string ErrorType)
		{

			double currentkWh = this.GetCurrentkWh(currentDate, currentDevice);

            if (ParentImport != null)
            {
                if (currentkWh == -1)
                    return;

                // GetDBEnergyReport returns null when no record exists for this device and date,
                // and only then does filling continue.
                DBEnergyComparison tEC = GetDBEnergyReport(currentDate.Date, currentDevice);

                if (tEC != null)
                {
                    //Bereits vorhanden aus Filemessage
                    return;
                }
            }
            else if (currentkWh == -1)
            {
                //Stichtag oder Tagesmail
                currentkWh = 0;
            }

			// The data unit picks a display unit from the raw kWh value. Energy is divided by its
			// ConversionFactor, and the unit's name and IDs are copied into the row.
			DataUnit dataUnit = MessageUtils.GetDataUnit(currentkWh);


			// Rows.Contains looks the date up by the Days table's primary key, so each date is
			// added only once no matter how many devices are filled for it.
			if (!m_DSServiceMessage.Days.Rows.Contains(currentDate))
			{
				m_DSServiceMessage.Days.AddDaysRow(currentDate);
			}

			DSServiceMessage.DayValuesRow row = (DSServiceMessage.DayValuesRow)m_DSServiceMessage.DayValues.NewRow();
			row.Date = currentDate;
			row.DeviceID = currentDevice.ID;
			row.Avg = Math.Round(avgkWp, 2);
			row.kWp = Math.Round(currentkWp, 2);
			// This is the percentage by which the device falls below the average. For example, Avg
			// 4.5 and kWp 3.6 give 100 − 80 = 20.0, and a device above average gives a negative
			// value. With Avg 0 and kWp 0 the result is NaN, which the energy comparison below
			// stores as 0.
			row.Difference = Math.Round(100 - 100 * row.kWp / row.Avg, 1);
			row.Energy = Math.Round(currentkWh / dataUnit.ConversionFactor, 2);
			row.EnergyUnit = dataUnit.Name;
			row.EnergyUnitID = dataUnit.unitID;
			row.EnergyUnitFactorID = dataUnit.factorID;
			row.Error = ErrorType;
			this.m_DSServiceMessage.DayValues.AddDayValuesRow(row);

            // Only import-driven messages are persisted. The record is attached to the import's
            // collection and saved, and the changes are committed immediately for each device.
            if (ParentImport != null)
            {
                //Log TS Energierport


                DBEnergyComparison energieReport = new DBEnergyComparison();
                energieReport.LogDate = currentDate.Date;
                energieReport.Device = currentDevice;
                energieReport.Import = ParentImport;

                energieReport.Message = row.Error;
                if (double.IsNaN(row.Difference))
                    energieReport.Deviation = 0;
                else
                    energieReport.Deviation = row.Difference;
                energieReport.Energy = row.Energy;
                energieReport.EngergyUnitID = row.EnergyUnitID;
                energieReport.EngergyUnitFactorID = row.EnergyUnitFactorID;
                if (double.IsNaN(row.Avg))
                    energieReport.MeanValue = 0;
                else
                    energieReport.MeanValue = row.Avg;

                ParentImport.EnergyComparisons.Add(energieReport);
                DaoFactory.GetEnergyComparison().Save(energieReport);
                DaoFactory.GetEnergyComparison().CommitChanges();
            }
		}

        /// <summary>
        /// Builds the same DayValues row as FillDayValuesDataTable. It does not check for an
        /// existing energy comparison and writes nothing to the database, so it can be called again
        /// for a day that an import has already handled.
        /// </summary>
        public void FillDayValuesDataTableForManDownload(DateTime currentDate, DBDevice currentDevice, double avgkWp, double currentkWp, string ErrorType)
        {
			double currentkWh = this.GetCurrentkWh(currentDate, currentDevice);

            if (ParentImport != null)
            {
                if (currentkWh == -1)
                    return;            
            }
            else if (currentkWh == -1)
            {
                //Stichtag oder Tagesmail
                currentkWh = 0;
            }


			DataUnit dataUnit = MessageUtils.GetDataUnit(currentkWh);


			if (!m_DSServiceMessage.Days.Rows.Contains(currentDate))
			{
				m_DSServiceMessage.Days.AddDaysRow(currentDate);
			}

			DSServiceMessage.DayValuesRow row = (DSServiceMessage.DayValuesRow)m_DSServiceMessage.DayValues.NewRow();
			row.Date = currentDate;
			row.DeviceID = currentDevice.ID;
			row.Avg = Math.Round(avgkWp, 2);
			row.kWp = Math.Round(currentkWp, 2);
			row.Difference = Math.Round(100 - 100 * row.kWp / row.Avg, 1);
			row.Energy = Math.Round(currentkWh / dataUnit.ConversionFactor, 2);
			row.EnergyUnit = dataUnit.Name;
			row.EnergyUnitID = dataUnit.unitID;
			row.EnergyUnitFactorID = dataUnit.factorID;
			row.Error = ErrorType;
			this.m_DSServiceMessage.DayValues.AddDayValuesRow(row);
		}

		/// <summary>
		/// Adds one DaykWhValues row with converted energy for each included inverter that has data
		/// for the day. Unlike the other fill methods, it does not add a Days row.
		/// </summary>
		public void FillStandardValuesDataTable(DateTime currentDate)
        {
            foreach (DBDevice inv in PVSystem.InverterDevices)
            {
                if (inv.IsMonitored || Debug)
                {
                    double currentkWh = GetCurrentkWh(currentDate, inv);

                    // Only -1 (no data or no channel 0) is skipped. A day with 0 kWh still
                    // produces a row.
                    if (currentkWh != -1)
                    {
                        DataUnit dataUnit = MessageUtils.GetDataUnit(currentkWh);

                        #region NEW WAY WITH DATASET
                        DSServiceMessage.DaykWhValuesRow row = (DSServiceMessage.DaykWhValuesRow)m_DSServiceMessage.DaykWhValues.NewRow();
                        row.Date = currentDate;
                        row.DeviceID = inv.ID;
                        row.Energy = Math.Round(currentkWh / dataUnit.ConversionFactor, 2);
                        row.EnergyUnit = dataUnit.Name;
                        m_DSServiceMessage.DaykWhValues.AddDaykWhValuesRow(row);
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Copies every error logged for the device on currentDate into DayErrorValues, with no
        /// filter on whether a message was already sent. Unlike CheckErrorMessages, it sets no
        /// SubDevice or SubNT_Stringcontrol values.
        /// </summary>
        public void CheckErrorMessagesForManDownload(DateTime currentDate, DBDevice currentDevice)
        {
            ILogErrorDao errorLogDao = DaoFactory.GetLogErrorDao();

            // The window runs from currentDate to one minute before the next day. When currentDate
            // is midnight, that covers 00:00 through 23:59 of that day.
            DateTime endDate = currentDate.AddDays(1).AddMinutes(-1);

			IList<DBLogError> alErrorLogs = errorLogDao.QueryDeviceWerte(currentDevice.ID, currentDate, endDate);

			if (alErrorLogs.Count > 0)
			{
				if (!m_DSServiceMessage.Days.Rows.Contains(currentDate))
				{
					m_DSServiceMessage.Days.AddDaysRow(currentDate);
				}
			}

			foreach (DBLogError errorLog in alErrorLogs)
			{
				#region Fill new struct for Sorting the items to the best and correct position

				DSServiceMessage.DayErrorValuesRow eRow = (DSServiceMessage.DayErrorValuesRow)m_DSServiceMessage.DayErrorValues.NewRow();
				eRow.Date = currentDate;
				eRow.DeviceID = currentDevice.ID;
				eRow.ErrorID = errorLog.ID.ErrorID;
				eRow.LogTime = errorLog.ID.LogDate;
				eRow.NodeType = currentDevice.NodeType;
				eRow.DeviceType = currentDevice.DeviceType;

				m_DSServiceMessage.DayErrorValues.AddDayErrorValuesRow(eRow);
				#endregion Fill new struct for Sorting the items to the best and correct position
				// The sent time is set on the loaded object only. This method calls neither Update
				// nor CommitChanges.
				errorLog.ErrorMessageSentDate = DateTime.Now;
			}
        }

        /// <summary>
        /// Reports each of the day's errors at most once. Qualifying logs are added to
        /// DayErrorValues, stamped with the current time as sent, and updated, so a later run for
        /// the same day skips them.
        /// </summary>
        public void CheckErrorMessages(DateTime currentDate, DBDevice currentDevice)
        {
            ILogErrorDao errorLogDao = DaoFactory.GetLogErrorDao();

            DateTime endDate = currentDate.AddDays(1).AddMinutes(-1);

			IList<DBLogError> alErrorLogs = errorLogDao.QueryDeviceWerte(currentDevice.ID, currentDate, endDate);

			// The Days row is added whenever any log is found, even if the filter below then
			// rejects every entry.
			if (alErrorLogs.Count > 0)
			{
				if (!m_DSServiceMessage.Days.Rows.Contains(currentDate))
				{
					m_DSServiceMessage.Days.AddDaysRow(currentDate);
				}
			}

			foreach (DBLogError errorLog in alErrorLogs)
			{
				#region Fill new struct for Sorting the items to the best and correct position
				// A log qualifies only if its sent date is still the Globals.DBNULL value, its
				// ErrorMessageEX is not 1, its SendErrorMessage is not 0 and its ErrorType is not
				// 0.
				if (errorLog.ErrorMessageSentDate == Globals.DBNULL && errorLog.ErrorMessageEX != 1 && errorLog.SendErrorMessage != 0 && errorLog.ErrorType != 0)
				{
					DSServiceMessage.DayErrorValuesRow eRow = (DSServiceMessage.DayErrorValuesRow)m_DSServiceMessage.DayErrorValues.NewRow();
					eRow.Date = currentDate;
					eRow.DeviceID = currentDevice.ID;
					eRow.ErrorID = errorLog.ID.ErrorID;
					eRow.LogTime = errorLog.ID.LogDate;
					eRow.NodeType = currentDevice.NodeType;
					eRow.DeviceType = currentDevice.DeviceType;
					// int.Parse throws a FormatException when ErrorSubdevice is not a whole
					// number. That stops the loop before the final commit.
					eRow.SubDevice = int.Parse(errorLog.ID.ErrorSubdevice);
					eRow.SubNT_Stringcontrol = errorLog.ID.StringControlSubNodeType;

					m_DSServiceMessage.DayErrorValues.AddDayErrorValuesRow(eRow);

					#endregion Fill new struct for Sorting the items to the best and correct position
					errorLog.ErrorMessageSentDate = DateTime.Now;
					errorLogDao.Update(errorLog);
				}
			}

			// All updates from the loop are committed together in one call, which runs even when
			// no log qualified.
			errorLogDao.CommitChanges();		}

		#region GetDBEnergyReport

		/// <summary>
		/// Returns null both when the lookup throws NotFoundException and when it returns null
		/// itself. FillDayValuesDataTable relies on this to tell whether a device and date are
		/// already recorded.
		/// </summary>
		public DBEnergyComparison GetDBEnergyReport(DateTime currentDate, DBDevice currentDevice)
		{
			IEnergyComparisonDao energyComparisonDao = DaoFactory.GetEnergyComparison();

			DBEnergyComparison eReport = null;

            try
            {
                eReport = energyComparisonDao.GetByDeviceDate(currentDevice.ID, currentDate);
            }
            catch (NotFoundException)
            {
                return null;
            }

			return eReport;
		}


		#endregion
    }
}
