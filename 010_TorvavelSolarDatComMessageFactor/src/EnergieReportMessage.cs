/*
 * Builds a periodic energy report for one PV system and e-mails it as an Excel attachment. The
 * constructor runs ComputeServiceMessageData, which picks a day, week or month period from the
 * system's EnergyReportStatus. It skips that period if the last logged report already reaches it;
 * otherwise it fills a shared DSServiceMessage dataset through BLServiceMessageFunctions and adds
 * its own irradiation rows. The SendEmail overloads turn that dataset into a three-table worksheet
 * with GetExcelFile, save it, mail it and call UpdateLog. The report end date that UpdateLog
 * stores is what the next run's skip test reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.IO;

using Torvavel.Solar.DatCom.Database;
using System.Drawing;
using Torvavel.Solar.DatCom.Utils;
using GemBox.Spreadsheet;
using Torvavel.Solar.DatCom.Resource;
using System.Collections;
using System.Net.Mail;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    public class EnergieReportMessage : Message, IMessageType
    {
        /// <summary>
        /// Error markers stored in each DayValues row. GetExcelFile treats every value other than
        /// NOERROR as a deviation day and colours that day's kWp cell red.
        /// </summary>
        private const string ERROR_DEVIATION = "ERROR_DEVIATION";
        private const string ERROR_FEEDIN = "ERROR_FEEDIN";
        private const string NOERROR = "NOERROR";

        /// <summary>
        /// Dataset shared with ServiceMessageFunctions. The helper writes day values into it, this
        /// class adds DayIridationValues rows, and both the spreadsheet and the log record are read
        /// back from it.
        /// </summary>
        private DSServiceMessage m_DSServiceMessage = new DSServiceMessage();
        /// <summary>
        /// At its default of true, ComputeServiceMessageData evaluates every inverter whether or
        /// not IsMonitored is set.
        /// </summary>
        private bool DEBUG = true;

        public bool Debug
        {
            get { return DEBUG; }
            set { DEBUG = value; }
        }

        /// <summary>
        /// True once the constructor's computation has produced at least one inverter day value. It
        /// is false when the period was skipped, the status is not Day/Week/Month or no inverter
        /// was evaluated.
        /// </summary>
        public override bool HasMessage
        {
            get
            {
                if (m_DSServiceMessage.DayValues.Count == 0)
                    return false;

                return true;
            }
        }

        private BLServiceMessageFunctions ServiceMessageFunctions;

        public EnergieReportMessage(DBPVSystem pvSystem, DateTime startDate, DateTime endDate, DBLanguage defaultLanguage)
            : base(pvSystem, startDate, endDate, defaultLanguage)
        {
            // The helper must hold this class's dataset before ComputeServiceMessageData runs,
            // because its fill calls write into that dataset. Because the computation runs in the
            // constructor, HasMessage is valid right after construction.
            ServiceMessageFunctions = new BLServiceMessageFunctions(pvSystem, startDate, endDate, defaultLanguage, null);
            ServiceMessageFunctions.DSServiceMessage = m_DSServiceMessage;
            ComputeServiceMessageData();
        }


        public bool SendSMS()
        {
            return false;
        }

        public bool SendFax()
        {
            return false;
        }

        // The energy report goes out by e-mail only, like SendSMS() and SendFax().
        public bool SendSMS(string SMSNummer)
        {
            return false;
        }

        public bool SendFax(string FaxNummer)
        {
            return false;
        }

        /// <summary>
        /// Mails the report to every service address of the system. It returns false without
        /// building anything when the report is switched off (status empty or "false"), when there
        /// are no day values or when there are no service addresses. Otherwise it returns true once
        /// at least one address got the mail.
        /// </summary>
        public bool SendEmail()
        {
            bool ok = false;
            if (String.IsNullOrEmpty(PVSystem.EnergyReportStatus) || PVSystem.EnergyReportStatus.Equals("false"))
                return ok;

            if (m_DSServiceMessage.DayValues.Count == 0)
                return ok;

            if (PVSystem.ServiceMails.Count == 0)
                return ok;

            log.Info(String.Format("EnergieErtrag E-Mail versenden Anzahl Tage: {0}", m_DSServiceMessage.DayValues.Count));

            ExcelFile excelFile;
            string xlsFileName;

            // Errors while building or saving the workbook are logged and rethrown, so in that
            // case nothing is sent and no log record is written.
            try
            {
                //Create Excel-Document
                excelFile = GetExcelFile();
                if (excelFile == null)
                    return ok;

                xlsFileName = GetFilename() + ".xls";

                // EnergieReport Save Excel
                if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) +
                    "\\Torvavel Austria\\Solar.access\\" + PVSystem.Name + "\\Energy Report"))
                {
                    // The per-system folder under Program Files is created on first use. The same
                    // path is rebuilt below for the attachment, so the two strings have to stay
                    // identical.
                    Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) +
                        "\\Torvavel Austria\\Solar.access\\" + PVSystem.Name + "\\Energy Report");
                }

                excelFile.SaveXls(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) +
                    "\\Torvavel Austria\\Solar.access\\" + PVSystem.Name + "\\Energy Report\\" + xlsFileName);


            }
            catch (Exception e)
            {
                log.Error("EnergieErtrag E-Mail - Fehler Excelfile erstellen: " + e.Message);
                throw;
            }

            // Reloads the system before its ServiceMails are read for the send loop.
            PVSystem = DaoFactory.GetPVSystemDao().GetById(PVSystem.ID, false);

            foreach (DBServiceMails mailAdress in PVSystem.ServiceMails)
            {
                // Each address gets its own sender and attachment. A failure is logged and the
                // loop goes on, so one failing address does not stop the others.
                try
                {
                    ISenderType ist;
                    // Configured sender properties are used when set; otherwise the factory's
                    // default EmailSender is used.
                    if (this.Properties == null)
                    {
                        ist = senderFactory.Create(SenderFormat.EMAIL);
                    }
                    else
                    {
                        ist = senderFactory.Create(SenderFormat.EMAIL, this.Properties);
                    }

                    Attachment att = new Attachment(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) +
                        "\\Torvavel Austria\\Solar.access\\" + PVSystem.Name + "\\Energy Report\\" + xlsFileName);
                    att.Name = xlsFileName;

                    ist.AddToAddress(mailAdress.Name);
                    // The subject is the "EnergyReportMessage" text in the message's language,
                    // formatted with the system name as argument {0}.
                    ist.Subject = String.Format(mailText.getMessage("EnergyReportMessage", LanguageID), PVSystem.Name);
                    ist.Attachments.Add(att);
                    ist.Send();

                    log.Info(String.Format("EnergieErtrag E-Mail versendet an: {0}", mailAdress.Name));

                    att.Dispose();
                    ist = null;
                    ok = true;
                }
                catch (Exception e)
                {
                    log.Error("EnergieErtrag E-Mail - Fehler senden: " + mailAdress.Name + " " + e.Message);

                }
            }

            // The period is logged even when every address failed, so the next run's skip test
            // treats it as already reported.
            UpdateLog();

            return ok;
        }

        /// <summary>
        /// Sends the report to one given address. It applies the same three guards as SendEmail(),
        /// including the non-empty service address list. It saves the workbook under the
        /// ServiceMessageDir app setting and logs the period the same way, whether or not the send
        /// succeeded.
        /// </summary>
        public bool SendEmail(string EMail)
        {
            bool ok = false;
            if (String.IsNullOrEmpty(PVSystem.EnergyReportStatus) || PVSystem.EnergyReportStatus.Equals("false"))
                return ok;

            if (m_DSServiceMessage.DayValues.Count == 0)
                return ok;

            if (PVSystem.ServiceMails.Count == 0)
                return ok;

            log.Info(String.Format("EnergieErtrag E-Mail versenden Anzahl Tage: {0}", m_DSServiceMessage.DayValues.Count));

            ExcelFile excelFile;
            string xlsFileName;

            try
            {
                //Create Excel-Document
                excelFile = GetExcelFile();
                if (excelFile == null)
                    return ok;

                xlsFileName = GetFilename() + ".xls";

                // The setting is joined to the file name without a separator, so it has to end
                // with a path separator.
                excelFile.SaveXls(ConfigurationManager.AppSettings["ServiceMessageDir"] + xlsFileName);

            }
            catch (Exception e)
            {
                log.Error("EnergieErtrag E-Mail - Fehler Excelfile erstellen: " + e.Message);
                throw;
            }

            // Always uses the default sender; Properties are not consulted here, and the sender
            // address is set explicitly below.
            ISenderType ist = senderFactory.Create(SenderFormat.EMAIL);

            try
            {
                ist.From = "energyreport@mail.example";
                log.Info(String.Format("EnergieErtrag E-Mail(Test) E-Mail eintragen: {0} ", EMail));
                ist.AddToAddress(EMail);
                log.Info(String.Format("EnergieErtrag E-Mail(Test) E-Mail eintragen: {0} OK ", EMail));
                ist.Subject = String.Format(mailText.getMessage("EnergyReportMessage", LanguageID), PVSystem.Name);

                Attachment att = new Attachment(ConfigurationManager.AppSettings["ServiceMessageDir"] + xlsFileName);
                att.Name = xlsFileName;
                ist.Attachments.Add(att);

                ist.Send();

                ok = true;
                log.Info(String.Format("EnergieErtrag E-Mail(Test) versendet an: {0}", EMail));
            }
            catch (Exception e)
            {
                log.Error("EnergieErtrag E-Mail(Test) - Fehler senden: " + EMail + " " + e.Message);

            }

            UpdateLog();

            return ok;
        }

        /// <summary>
        /// Fills the dataset for the period chosen by EnergyReportStatus. "Day", "Week" and "Month"
        /// each select a period; any other status leaves the dataset empty. Each case returns early
        /// when the last logged report's ReportEnd is on or after the period start, and this is how
        /// UpdateLog keeps a period from being reported twice.
        /// </summary>
        private void ComputeServiceMessageData()
        {
            DateTime StartDate = DateTime.Now;
            DateTime EndDate = DateTime.Now;

            DBEnergyReport DBER = DaoFactory.GetEnergyReportDao().QueryLastSendDate(PVSystem.ID);

            switch (PVSystem.EnergyReportStatus)
            {
                case "Day":
                    DateTime Yesterday = DateTime.Now.Date.AddDays(-1);
                    // Day covers yesterday only, so start and end are the same date.
                    StartDate = EndDate = Yesterday;
                    if (DBER != null && DBER.ReportEnd >= StartDate)
                        return;
                    break;
                case "Week":
                    // Week covers Monday to Sunday of the previous week. Example: on a Wednesday,
                    // WeekStartDay goes back 7+2=9 days to last week's Monday, and EndDate is 6
                    // days later, on that Sunday.
                    StartDate = WeekStartDay();
                    if (DBER != null && DBER.ReportEnd >= StartDate)
                        return;

                    EndDate = StartDate.AddDays(6);
                    break;
                case "Month":
                    // Month covers the whole previous calendar month. Example: run in March gives
                    // 1 Feb to the last day of February. The skip test compares ReportEnd with
                    // the start.
                    StartDate = MonthStartOffset();
                    if (DBER != null && DBER.ReportEnd >= StartDate)
                        return;
                    EndDate = StartDate.AddMonths(1).AddDays(-1);
                    break;
                default:
                    return;
            }

            // Reloaded so the device lists and YieldDeviance used in the loop come from the stored
            // system.
            PVSystem = DaoFactory.GetPVSystemDao().GetById(PVSystem.ID, false);

            // The loop is inclusive at both ends, so a week yields 7 dates and a month 28 to 31.
            for (DateTime currentDate = StartDate.Date; currentDate <= EndDate; currentDate = currentDate.AddDays(1))
            {
                // The average is computed once per date and compared with each evaluated
                // inverter's value for that date.
                double AvgVal = ServiceMessageFunctions.GetAvgkWp(currentDate);


                foreach (DBDevice currentDevice in PVSystem.InverterDevices)
                {
                    if (currentDevice.IsMonitored || Debug)
                    {
                        double CurrentVal = ServiceMessageFunctions.GetCurrentkWp(currentDate, currentDevice);
                        // A -1 from the helper is treated like 0, so both cases end up as
                        // ERROR_FEEDIN rows with a value of 0.
                        if (CurrentVal == -1)
                            CurrentVal = 0;

                        // Each evaluated inverter gets one row per date. The row is ERROR_FEEDIN
                        // when there is no yield, ERROR_DEVIATION when IsUnderYieldDeviance
                        // reports the value for the system's YieldDeviance, and NOERROR otherwise.
                        if (CurrentVal == 0) //kann kein Wert abgefragt werden, Mitteilung in der Spalte einfügen
                            ServiceMessageFunctions.FillDayValuesDataTable(currentDate, currentDevice, AvgVal, CurrentVal, ERROR_FEEDIN);
                        else
                            if (ServiceMessageFunctions.IsUnderYieldDeviance(CurrentVal, AvgVal, PVSystem.YieldDeviance)) //Abweichung über Toleranz
                            ServiceMessageFunctions.FillDayValuesDataTable(currentDate, currentDevice, AvgVal, CurrentVal, ERROR_DEVIATION);
                        else
                            ServiceMessageFunctions.FillDayValuesDataTable(currentDate, currentDevice, AvgVal, CurrentVal, NOERROR);

                    }
                }

                // Any exception from the sensor queries is written to the console, and the date
                // still goes on to its standard values.
                try
                {
                    foreach (DBDevice currentDevice in PVSystem.SensorDevices)
                    {
                        double CurrentVal = GetCurrentIridation(currentDate, currentDevice);
                        FillIridation(currentDate, currentDevice, CurrentVal);
                    }
                }
                catch (Exception e)
                {
                    Console.Write(e);
                }

                // Standard values are filled only for dates that have a Days row in the dataset.
                if (m_DSServiceMessage.Days.Rows.Contains(currentDate))
                {
                    ServiceMessageFunctions.FillStandardValuesDataTable(currentDate);
                }

            }
        }

        /// <summary>
        /// Lays out three tables one under another on a single worksheet named like the file. The
        /// first is a daily overview with status, plant total and irradiation; the second shows kWp
        /// per inverter; the third shows energy per inverter and ends in a bold sum row. The method
        /// returns null when there are no day values.
        /// </summary>
        private ExcelFile GetExcelFile()
        {
            // Wenn keine Tage in der Auswertung waren, kein File erstellen
            if (m_DSServiceMessage.DayValues.Count == 0)
                return null;

            // Excel Lizenz
            SpreadsheetInfo.SetLicense("GEMBOX-LICENSE-KEY");

            ExcelFile excelFile = new ExcelFile();
            int rowIndex = 0;
            int colIndex = 0;
            ExcelWorksheet ws = excelFile.Worksheets.Add(GetFilename());

            ws.Cells[rowIndex, colIndex].Value = "************************************";
            rowIndex++;
            ws.Cells[rowIndex, colIndex].Value = String.Format(mailText.getMessage("EnergyReportMessage", LanguageID), PVSystem.Name);
            rowIndex++;
            ws.Cells[rowIndex, colIndex].Value = "************************************";

            rowIndex += 2;
            ws.Cells[rowIndex, colIndex].Value = mailText.getMessage("HeadOverviewTable", LanguageID);

            // Kopfzeile 1
            rowIndex += 2;
            ws.Cells[rowIndex, 1].Value = mailText.getMessage("TitleAnlagenstatus", LanguageID);
            ws.Cells[rowIndex, 2].Value = mailText.getMessage("TitleGesamtanlage", LanguageID);
            // Irradiation columns appear when any day in the dataset has an irradiation row; a day
            // without one leaves its cell empty.
            if (HasIridation())
            {
                ws.Cells[rowIndex, 3].Value = mailText.getMessage("TitleEinstrahlung", LanguageID);
            }
            rowIndex++;

            // Kopfzeile 2
            ws.Cells[rowIndex, 0].Value = mailText.getMessage("TitleDate", LanguageID);
            ws.Cells[rowIndex, 2].Value = "[kWh]";
            if (HasIridation())
            {
                ws.Cells[rowIndex, 3].Value = "[kWh/m²]";
            }
            rowIndex++;

            //Data Grid
            double SumEnergy = 0;

            foreach (DSServiceMessage.DaysRow dr in m_DSServiceMessage.Days)
            {
                double sumAnlage = 0;
                bool errorDay = false;

                foreach (DSServiceMessage.DayValuesRow drWR in dr.GetDayValuesRows())
                {

                    // Energy stored with unit factor "4" is divided by 1000 and rounded to two
                    // decimals before summing; other factors are added as stored. Example: 5678
                    // becomes 5.68.
                    if (drWR.EnergyUnitFactorID.Equals("4"))
                    {
                        sumAnlage = sumAnlage + (Math.Round(drWR.Energy / 1000, 2));
                    }
                    else
                    {
                        sumAnlage = sumAnlage + drWR.Energy;
                    }

                    // A single inverter row other than NOERROR marks the whole day as a deviation.
                    if (!drWR.Error.Equals(NOERROR))
                        errorDay = true;

                }

                SumEnergy = SumEnergy + sumAnlage;

                ws.Cells[rowIndex, 0].Value = dr.Date.ToShortDateString();
                ws.Cells[rowIndex, 1].Value = errorDay ? mailText.getMessage("Abweichung", LanguageID) : mailText.getMessage("OK", LanguageID);
                ws.Cells[rowIndex, 2].Value = sumAnlage;
                if (HasIridation() && dr.GetDayIridationValuesRows().Length > 0)
                {
                    // With several sensors, only the day's first irradiation row is shown.
                    DSServiceMessage.DayIridationValuesRow drIridation = dr.GetDayIridationValuesRows()[0];
                    ws.Cells[rowIndex, 3].Value = drIridation.Value;
                }
                rowIndex++;
            }

            // The bold grand total of the plant column goes one row below the last day.
            ws.Cells[rowIndex, 2].Value = SumEnergy;
            ws.Cells[rowIndex, 2].Style.Font.Weight = 700; // 700 = bold                           

            // kWp-Tabelle
            rowIndex += 3;
            ws.Cells[rowIndex, colIndex].Value = "************************************";
            rowIndex++;
            ws.Cells[rowIndex, colIndex].Value = String.Format(mailText.getMessage("EnergyReportMessage", LanguageID), PVSystem.Name);
            rowIndex++;
            ws.Cells[rowIndex, colIndex].Value = "************************************";

            rowIndex += 2;
            ws.Cells[rowIndex, colIndex].Value = mailText.getMessage("HeadkWpTable", LanguageID);

            // Kopfzeile 1
            rowIndex += 2;
            ws.Cells[rowIndex, 1].Value = mailText.getMessage("TitleAnlagenstatus", LanguageID);
            if (HasIridation())
            {
                ws.Cells[rowIndex, 2].Value = mailText.getMessage("TitleEinstrahlung", LanguageID);
                ws.Cells[rowIndex + 1, 2].Value = "[kWh/m²]";
                // Inverter columns start at 3 when irradiation takes column 2, else at 2. The data
                // loop below restarts at the same column for each day.
                colIndex = 3;
            }
            else
            {
                colIndex = 2;
            }

            // Kopfzeile 2
            ws.Cells[rowIndex + 1, 0].Value = mailText.getMessage("TitleDate", LanguageID);
            foreach (DBDevice currentDevice in PVSystem.InverterDevices)
            {
                ws.Cells[rowIndex, colIndex].Value = String.Format(mailText.getMessage("WRNameIndex", LanguageID), currentDevice.NameIndex);
                ws.Cells[rowIndex + 1, colIndex].Value = "[kWh/kWp]";
                colIndex++;
            }

            //Data Grid
            rowIndex += 2;
            foreach (DSServiceMessage.DaysRow dr in m_DSServiceMessage.Days)
            {
                colIndex = HasIridation() ? 3 : 2;
                bool errorDay = false;

                // Values are placed by the position of each DayValues row, not by device ID, so
                // each day's row order has to match InverterDevices for the values to sit under
                // the right headers.
                foreach (DSServiceMessage.DayValuesRow drWR in dr.GetDayValuesRows())
                {
                    // The date cell is written inside the inner loop, so a day without inverter
                    // rows gets only its status cell.
                    ws.Cells[rowIndex, 0].Value = dr.Date.ToShortDateString();
                    ws.Cells[rowIndex, colIndex].Value = drWR.kWp;
                    if (!drWR.Error.Equals(NOERROR))
                    {
                        errorDay = true;
                        ws.Cells[rowIndex, colIndex].Style.Font.Color = Color.Red;
                    }

                    colIndex++;
                }


                ws.Cells[rowIndex, 1].Value = errorDay ? mailText.getMessage("Abweichung", LanguageID) : mailText.getMessage("OK", LanguageID);
                if (HasIridation() && dr.GetDayIridationValuesRows().Length > 0)
                {
                    DSServiceMessage.DayIridationValuesRow drIridation = dr.GetDayIridationValuesRows()[0];
                    ws.Cells[rowIndex, 2].Value = drIridation.Value;
                }
                rowIndex++;
            }

            // Energie-Tabelle
            rowIndex += 3;
            colIndex = 0;
            ws.Cells[rowIndex, colIndex].Value = "************************************";
            rowIndex++;
            ws.Cells[rowIndex, colIndex].Value = String.Format(mailText.getMessage("EnergyReportMessage", LanguageID), PVSystem.Name);
            rowIndex++;
            ws.Cells[rowIndex, colIndex].Value = "************************************";

            rowIndex += 2;
            ws.Cells[rowIndex, colIndex].Value = mailText.getMessage("HeadEnergyTable", LanguageID);

            // Kopfzeile 1
            rowIndex += 2;
            ws.Cells[rowIndex, 1].Value = mailText.getMessage("TitleGesamtanlage", LanguageID);
            ws.Cells[rowIndex + 1, 1].Value = "[kWh]";
            if (HasIridation())
            {
                ws.Cells[rowIndex, 2].Value = mailText.getMessage("TitleEinstrahlung", LanguageID);
                ws.Cells[rowIndex + 1, 2].Value = "[kWh/m²]";
                colIndex = 3;
            }
            else
            {
                colIndex = 2;
            }

            // Kopfzeile 2
            ws.Cells[rowIndex + 1, 0].Value = mailText.getMessage("TitleDate", LanguageID);
            foreach (DBDevice currentDevice in PVSystem.InverterDevices)
            {
                ws.Cells[rowIndex, colIndex].Value = String.Format(mailText.getMessage("WRNameIndex", LanguageID), currentDevice.NameIndex);
                ws.Cells[rowIndex + 1, colIndex].Value = "[kWh]";
                colIndex++;
            }

            // Summenzeile Vorbereiten
            SortedList<int, double> ListSum = new SortedList<int, double>();
            // Maps each column index to a running total for the sum row. Key 1 is the plant column
            // and is seeded with 0; inverter columns are added on first use. Example with two
            // inverters and no irradiation: days of 5.0+3.0 and 4.0+2.0 kWh give {1: 14, 2: 9, 3:
            // 5}.
            ListSum.Add(1, 0);

            //Data Grid
            rowIndex += 2;
            foreach (DSServiceMessage.DaysRow dr in m_DSServiceMessage.Days)
            {

                colIndex = HasIridation() ? 3 : 2;
                double sumAnlage = 0;

                foreach (DSServiceMessage.DayValuesRow drWR in dr.GetDayValuesRows())
                {
                    double Energy = drWR.Energy;
                    if (drWR.EnergyUnitFactorID.Equals("4"))
                    {
                        Energy = Math.Round(Energy / 1000, 2);
                    }

                    ws.Cells[rowIndex, 0].Value = dr.Date.ToShortDateString();
                    ws.Cells[rowIndex, colIndex].Value = Energy;

                    sumAnlage = sumAnlage + Energy;
                    if (!ListSum.ContainsKey(colIndex))
                    {
                        ListSum.Add(colIndex, Energy);
                    }
                    else
                    {
                        ListSum[colIndex] = ListSum[colIndex] + Energy;
                    }
                    colIndex++;
                }


                ListSum[1] = ListSum[1] + sumAnlage;
                ws.Cells[rowIndex, 1].Value = sumAnlage;
                if (HasIridation() && dr.GetDayIridationValuesRows().Length > 0)
                {
                    DSServiceMessage.DayIridationValuesRow drIridation = dr.GetDayIridationValuesRows()[0];
                    ws.Cells[rowIndex, 2].Value = drIridation.Value;
                }
                rowIndex++;
            }


            // SortedList yields its keys in ascending order. The irradiation column is never a
            // key, so it gets no sum.
            foreach (KeyValuePair<int, double> subSum in ListSum)
            {
                ws.Cells[rowIndex, subSum.Key].Value = subSum.Value;
                ws.Cells[rowIndex, subSum.Key].Style.Font.Weight = 700; // 700 = bold
            }

            return excelFile;
        }

        /// <summary>
        /// Base name for the file and the sheet: today's date as yyMMdd, then "_EnergyReport_",
        /// then the system name with spaces turned into underscores. For example, "Roof A" ends in
        /// "_EnergyReport_Roof_A". Each call reads the clock again.
        /// </summary>
        private String GetFilename()
        {
            string PVSystemName = PVSystem.Name;
            if (PVSystemName.Contains(" "))
                PVSystemName = PVSystemName.Replace(" ", "_");

            return DateTime.Now.ToString("yyMMdd") + "_EnergyReport_" + PVSystemName;
        }

        /// <summary>
        /// Returns the sensor's daily channel sum. -1 and 0 pass through unchanged; other values
        /// are rounded to two decimals, so 4321.567 becomes 4321.57.
        /// </summary>
        private double GetCurrentIridation(DateTime currentDate, DBDevice currentDevice)
        {
            ILogDayValuesDao DAOLogDayValue = DaoFactory.GetLogDayValuesDao();

            DBChannelDescription nextChannelDescription = currentDevice.GetChannelDescription(342, "sum");

            double Val = DAOLogDayValue.QuerySumValue(nextChannelDescription.ID, currentDate.Date);

            if (Val == -1)
                return Val;

            if (Val == 0)
                return Val;

            return Math.Round(Val, 2);
        }

        /// <summary>
        /// Adds a Days row if the date is new, then one irradiation row for this sensor. The value
        /// is divided by 1000 and rounded to two decimals, so 4321.57 is stored as 4.32 and a -1
        /// rounds to zero.
        /// </summary>
        private void FillIridation(DateTime currentDate, DBDevice currentDevice, double Value)
        {
            if (!m_DSServiceMessage.Days.Rows.Contains(currentDate))
            {
                m_DSServiceMessage.Days.AddDaysRow(currentDate);
            }

            DSServiceMessage.DayIridationValuesRow NewDayIridationValueRow = (DSServiceMessage.DayIridationValuesRow)m_DSServiceMessage.DayIridationValues.NewRow();
            NewDayIridationValueRow.Date = currentDate;
            NewDayIridationValueRow.DeviceID = currentDevice.ID;
            NewDayIridationValueRow.Value = Math.Round(Value/1000, 2);
            m_DSServiceMessage.DayIridationValues.AddDayIridationValuesRow(NewDayIridationValueRow);
        }

        /// <summary>
        /// Checks the whole dataset, not a single day.
        /// </summary>
        private bool HasIridation()
        {
            if (m_DSServiceMessage.DayIridationValues.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// True when any energy report for the system has been logged, whatever its period.
        /// </summary>
        private bool IsReportSent()
        {
            IEnergyReportDao DAOEnergyReport = DaoFactory.GetEnergyReportDao();
            DBEnergyReport DBEnergyReport = DAOEnergyReport.QueryLastSendDate(PVSystem.ID);

            if (DBEnergyReport == null)
                return false;

            return true;
        }

        /// <summary>
        /// Monday of the previous week: today minus 7 days, plus the zero-or-negative offset back
        /// to this week's Monday.
        /// </summary>
        private DateTime WeekStartDay()
        {
            DateTime ErgebisTag = DateTime.Today.AddDays(-7 + WeekStartOffset());

            return ErgebisTag;
        }

        /// <summary>
        /// Days back from today to Monday of the current week: 0 on Monday down to -6 on Sunday, so
        /// Sunday counts as the last day of the week.
        /// </summary>
        private double WeekStartOffset()
        {
            double offset = 0;

            switch (DateTime.Today.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    offset = 0;
                    break;
                case DayOfWeek.Tuesday:
                    offset = -1;
                    break;
                case DayOfWeek.Wednesday:
                    offset = -2;
                    break;
                case DayOfWeek.Thursday:
                    offset = -3;
                    break;
                case DayOfWeek.Friday:
                    offset = -4;
                    break;
                case DayOfWeek.Saturday:
                    offset = -5;
                    break;
                case DayOfWeek.Sunday:
                    offset = -6;
                    break;
            }

            return offset;
        }

        /// <summary>
        /// First day of the previous month. AddMonths crosses the year boundary, so a run in
        /// January gives 1 December of the prior year.
        /// </summary>
        public DateTime MonthStartOffset()
        {
            DateTime monthStartDay;
            DateTime now = DateTime.Now;
            monthStartDay = new DateTime(now.Year, DateTime.Now.Month, 1);
            return monthStartDay.AddMonths(-1);
        }

        /// <summary>
        /// Stores the sent period so that ComputeServiceMessageData can skip it next time. Start
        /// and end come from the first and last Days rows, which relies on those rows being in date
        /// order as the ascending day loop adds them. The save runs in its own transaction, which
        /// is rolled back and the error rethrown on failure.
        /// </summary>
        private void UpdateLog()
        {
            IEnergyReportDao DAOEnergyReport = DaoFactory.GetEnergyReportDao();
            DBEnergyReport DBEnergyReport = new DBEnergyReport();
            DBEnergyReport.PVSystem = PVSystem;
            DBEnergyReport.SendDate = DateTime.Now;
            DBEnergyReport.ReportStart = m_DSServiceMessage.Days[0].Date;
            DBEnergyReport.ReportEnd = m_DSServiceMessage.Days[m_DSServiceMessage.Days.Count - 1].Date;

            NHibernateSessionManager.Instance.BeginTransaction();
            try
            {
                DAOEnergyReport.Save(DBEnergyReport);
                NHibernateSessionManager.Instance.CommitTransaction();
            }
            catch (Exception)
            {
                NHibernateSessionManager.Instance.RollbackTransaction();
                throw;
            }
        }
    }
}
