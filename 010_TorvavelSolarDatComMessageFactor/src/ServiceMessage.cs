/*
 * Turns a photovoltaic system's per-day check results into service notices and sends them by SMS,
 * fax or e-mail, with an Excel sheet attached to the mail. The constructors have a
 * BLServiceMessageFunctions object check inverter error codes and yield deviations day by day, and
 * the results end up in a DSServiceMessage dataset. In that dataset, Days rows group DayValues
 * (yield problems), DayErrorValues (device error codes) and DaykWhValues rows. The Send methods
 * check that dataset, then build text or a spreadsheet from it. Building the SMS, fax or Excel
 * output also stamps the matching sent time on each energy comparison record through UpdateLog.
 * Send methods return false when there is nothing to send or no recipient.
 */
using System;
using System.Net.Mail;
using System.IO;
using GemBox.Spreadsheet;

using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Database;
using System.Text;
using System.Configuration;
using System.Globalization;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.MessageFactory
{
	/// <summary>
	/// Service notice for one PV system and date range, built either by running the checks in a
	/// constructor or by wrapping a dataset that has already been filled.
	/// </summary>
	public class ServiceMessage : Message, IMessageType
	{
		/// <summary>
		/// Tag stored in a DayValues row's Error column for a day whose yield is below the allowed
		/// deviation. Output code also uses it as the mailText key for the error's display text.
		/// </summary>
		private const string ERROR_DEVIATION = "ERROR_DEVIATION";
		/// <summary>
		/// Tag stored when an inverter reported exactly zero yield for a day. Like ERROR_DEVIATION,
		/// it doubles as a text resource key.
		/// </summary>
		private const string ERROR_FEEDIN = "ERROR_FEEDIN";

		/// <summary>
		/// The dataset every Send, Get and HasMessage member reads. The computing constructors
		/// replace this initial empty instance with the one the functions object exposes.
		/// </summary>
		private DSServiceMessage m_DSServiceMessage = new DSServiceMessage();
		/// <summary>
		/// Does the per-day database checks and fills the dataset. Only the two computing
		/// constructors create it, so it stays null for instances built from an existing dataset.
		/// </summary>
		private BLServiceMessageFunctions ServiceMessageFunctions;
		/// <summary>
		/// When true, the yield checks also look at inverters that are not marked as monitored.
		/// </summary>
		private bool DEBUG = false;

		#region Konstruktoren

		/// <summary>
		/// Runs the error-code check for every day in the range, then the yield check when the
		/// system's yield service is on. Any failure is logged and rethrown, so no half-built
		/// instance is returned.
		/// </summary>
		public ServiceMessage(DBPVSystem pvSystem, DateTime startDate, DateTime endDate, DBLanguage defaultLanguage, DBImport parentImport)
			: base(pvSystem, startDate, endDate, defaultLanguage, parentImport)
		{
			// DEBUG is still false at this point, so the functions object always starts with Debug
			// off. Setting Debug later changes only this class's field.
			ServiceMessageFunctions = new BLServiceMessageFunctions(pvSystem, startDate, endDate, defaultLanguage, parentImport);
			ServiceMessageFunctions.Debug = DEBUG;
			try
			{
				// The checks that follow, and the Days.Rows.Contains tests in the yield loops,
				// read m_DSServiceMessage, so it is assigned before any computation.
				m_DSServiceMessage = ServiceMessageFunctions.DSServiceMessage;
				ComputeErrorMessageData();
				if (pvSystem.IsYieldServiceActive)
				{
					ComputeServiceMessageData();
				}
			}
			catch (Exception ex)
			{
				log.Error("ServiceMessage Compute Messages - Fehler: " + ex.Message);
				throw;
			}
		}

		/// <summary>
		/// Variant used for manual downloads; the test flag only selects this overload. The
		/// error-code check runs only when service mail is active, the yield check only when the
		/// yield service is active, and both use the manual-download versions of the checks.
		/// </summary>
		public ServiceMessage(DBPVSystem pvSystem, DateTime startDate, DateTime endDate, DBLanguage defaultLanguage, DBImport parentImport, bool test)
			: base(pvSystem, startDate, endDate, defaultLanguage, parentImport)
		{
			ServiceMessageFunctions = new BLServiceMessageFunctions(pvSystem, startDate, endDate, defaultLanguage, parentImport);
			ServiceMessageFunctions.Debug = DEBUG;
			try
			{
				m_DSServiceMessage = ServiceMessageFunctions.DSServiceMessage;
				if (pvSystem.IsServiceMailActive)
				{
					ComputeErrorMessageDataForManualDownload();
				}

				if (pvSystem.IsYieldServiceActive)
				{
					ComputeServiceMessageDataForManualDownload();
				}
			}
			catch (Exception ex)
			{
				log.Error("ServiceMessage Compute Messages - Fehler: " + ex.Message);
				throw;
			}
		}

		/// <summary>
		/// Wraps a dataset filled elsewhere without running any check. The base is built from the
		/// language alone, so StartDate, EndDate and ParentImport are not set by this constructor.
		/// </summary>
		public ServiceMessage(DBPVSystem pvSystem, DSServiceMessage serviceMessage, DBLanguage defaultLanguage)
			: base(defaultLanguage, false)
		{
			try
			{
				m_DSServiceMessage = serviceMessage;
				PVSystem = pvSystem;
			}
			catch (Exception ex)
			{
				log.Error("ServiceMessage Compute Messages - Fehler: " + ex.Message);
				throw;
			}
		}

		#endregion

		#region IMessageType Members

		/// <summary>
		/// Reading or writing this flag never reaches ServiceMessageFunctions; it only affects the
		/// monitored-inverter filter in the yield loops.
		/// </summary>
		public bool Debug
		{
			get { return DEBUG; }
			set { DEBUG = value; }
		}

		/// <summary>
		/// True when the dataset has at least one yield row or at least one error-code row. Days
		/// rows alone do not count.
		/// </summary>
		public override bool HasMessage
		{
			get
			{
				if (m_DSServiceMessage.DayValues.Count == 0 && m_DSServiceMessage.DayErrorValues.Count == 0)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		#endregion

		#region IMessageSend Members

		/// <summary>
		/// Sends one SMS to the system's service number. Returns false if service mail is off, both
		/// result tables are empty, the assembled number is empty or the text is empty. Errors from
		/// the sender are logged and rethrown rather than returned as false.
		/// </summary>
		public bool SendSMS()
		{
			bool bSend = false;

			if (!PVSystem.IsServiceMailActive)
			{
				return bSend;
			}

			if (m_DSServiceMessage.DayValues.Count == 0 && m_DSServiceMessage.DayErrorValues.Count == 0)
			{
				return bSend;
			}

			ISenderType sms = senderFactory.Create(SenderFormat.SMS);
			// The number is assembled from country code, area code and local number; an empty
			// result is treated as "no SMS recipient configured".
			string smsNummer = MessageUtils.GetPhoneNumber(PVSystem.ServiceSMSCountryCode, PVSystem.ServiceSMSAreaCode, PVSystem.ServiceSMS);

			if (String.IsNullOrEmpty(smsNummer))
			{
				return bSend;
			}

			sms.To = smsNummer;

			log.Info(String.Format("ServiceMessage SMS versenden an: {0}, Anzahl Tage: {1}", smsNummer, m_DSServiceMessage.DayValues.Count));
			// Building the text writes SMSSent timestamps to the energy comparison records, so
			// those timestamps are set before Send is called.
			string message = GetSMSMessage();
			if (String.IsNullOrEmpty(message))
			{
				return bSend;
			}
			sms.Body = message;
			try
			{
				sms.Send();
				bSend = true;
			}
			catch (Exception ex)
			{
				log.Error("ServiceMessage SMS - Fehler: " + ex.Message);
				throw;
			}

			return bSend;
		}

		/// <summary>
		/// Same guards and error handling as SendSMS, using the fax number fields and the
		/// tab-laid-out fax text.
		/// </summary>
		public bool SendFax()
		{
			bool bSend = false;

			if (!PVSystem.IsServiceMailActive)
			{
				return bSend;
			}

			if (m_DSServiceMessage.DayValues.Count == 0 && m_DSServiceMessage.DayErrorValues.Count == 0)
			{
				return bSend;
			}

			ISenderType fax = senderFactory.Create(SenderFormat.FAX);
			string faxNummer = MessageUtils.GetPhoneNumber(PVSystem.ServiceFaxCountryCode, PVSystem.ServiceFaxAreaCode, PVSystem.ServiceFax);

			if (String.IsNullOrEmpty(faxNummer))
			{
				return bSend;
			}

			fax.To = faxNummer;
			log.Info(String.Format("ServiceMessage FAX versenden an: {0}, Anzahl Tage: {1}", faxNummer, m_DSServiceMessage.DayValues.Count));
			// Writes FaxSent timestamps while the text is built.
			string message = GetFAXMessage();
			if (String.IsNullOrEmpty(message))
			{
				return bSend;
			}
			fax.Body = message;
			try
			{
				fax.Send();
				bSend = true;
			}
			catch (Exception ex)
			{
				log.Error("ServiceMessage FAX - Fehler: " + ex.Message);
				throw;
			}
			return bSend;
		}

		/// <summary>
		/// Saves the spreadsheet once, then mails it as an attachment to each configured service
		/// address in a separate message. Problems creating or saving the file are rethrown.
		/// Problems sending to a single address are only logged, so the result is true if at least
		/// one address got the mail.
		/// </summary>
		public bool SendEmail()
		{
			bool bSend = false;

			if (!PVSystem.IsServiceMailActive)
			{
				return bSend;
			}

			if (m_DSServiceMessage.DayValues.Count == 0 && m_DSServiceMessage.DayErrorValues.Count == 0)
			{
				return bSend;
			}

			// Checked before any file is written, so a system with no service addresses produces
			// no spreadsheet and no EMailSent stamps.
			if (PVSystem.ServiceMails.Count == 0)
			{
				return bSend;
			}

			log.Info(String.Format("ServiceMessage E-Mail versenden Anzahl Tage: {0}", m_DSServiceMessage.DayValues.Count));

			ExcelFile excel;
			string fileName;
			try
			{
				// GetExcelFile stamps EMailSent on each yield row's energy comparison while
				// building the sheet.
				excel = GetExcelFile();
				if (excel == null)
				{
					return bSend;
				}
				// GetFilename uses the current date and the system name, so a second call on the
				// same day saves under the same file name.
				fileName = GetFilename() + ".xls";

				// The target folder under Program Files is named after the system and is created
				// on first use.
				if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PVSystem.Name + "\\Service mails"))
					Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PVSystem.Name + "\\Service mails");

				excel.SaveXls(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PVSystem.Name + "\\Service mails\\" + fileName);
			}
			catch (System.Exception ex)
			{
				log.Error("ServiceMessage E-Mail - Fehler Excelfile erstellen: " + ex.Message);
				throw;
			}
			// The system is reloaded after the file is saved, so the address list iterated below
			// is the stored one rather than the instance passed in.
			PVSystem = DaoFactory.GetPVSystemDao().GetById(PVSystem.ID, false);
			foreach (DBServiceMails mailAddress in PVSystem.ServiceMails)
			{
				try
				{
					ISenderType email;
					// Properties, when set, configure the e-mail sender; otherwise the factory
					// default is used.
					if (Properties == null)
					{
						email = senderFactory.Create(SenderFormat.EMAIL);
					}
					else
					{
						email = senderFactory.Create(SenderFormat.EMAIL, Properties);
					}
					// The attachment is opened from the saved file. It is disposed after a
					// successful send so the next address can open the same file.
					Attachment att = new Attachment(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PVSystem.Name + "\\Service mails\\" + fileName);
					att.Name = fileName;
					email.AddToAddress(mailAddress.Name);
					email.Subject = String.Format(mailText.getMessage("ServiceMessage", LanguageID), PVSystem.Name);
					email.Attachments.Add(att);
					email.Send();
					bSend = true;
					log.Info(String.Format("ServiceMessage E-Mail versendet an: {0}", mailAddress.Name));
					att.Dispose();
					email = null;
				}
				catch (Exception ex)
				{
					log.Error("ServiceMessage E-Mail - Fehler senden: " + mailAddress.Name + " " + ex.Message);
				}
			}

			return bSend;
		}

		/// <summary>
		/// Test send to one given address. It skips the service-mail-active and address-list checks
		/// and always uses the default sender with a fixed From address. Send errors are logged and
		/// give false, while spreadsheet errors are rethrown.
		/// </summary>
		public bool SendEmail(string EMail)
		{
			bool bSend = false;

			if (m_DSServiceMessage.DayValues.Count == 0 && m_DSServiceMessage.DayErrorValues.Count == 0)
			{
				return bSend;
			}

			log.Info(String.Format("ServiceMessage E-Mail(Test) versenden an: {0} Anzahl Tage: {1}", EMail, m_DSServiceMessage.DayValues.Count));

			ExcelFile excel;
			string fileName;
			try
			{
				excel = GetExcelFile();
				if (excel == null)
				{
					return bSend;
				}
				fileName = GetFilename() + ".xls";

				if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PVSystem.Name + "\\Service mails"))
					Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PVSystem.Name + "\\Service mails");

				excel.SaveXls(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PVSystem.Name + "\\Service mails\\" + fileName);
			}
			catch (System.Exception ex)
			{
				log.Error("ServiceMessage E-Mail(Test) - Fehler Excelfile erstellen: " + ex.Message);
				throw;
			}
			ISenderType email = senderFactory.Create(SenderFormat.EMAIL);
			try
			{
				email.From = "noreply@sender.example";
				log.Info(String.Format("ServiceMessage E-Mail(Test) E-Mail eintragen: {0} ", EMail));
				email.AddToAddress(EMail);
				log.Info(String.Format("ServiceMessage E-Mail(Test) E-Mail eintragen: {0} OK ", EMail));
				email.Subject = String.Format(mailText.getMessage("ServiceMessage", LanguageID), PVSystem.Name);
				// The attachment is read from the same Program Files folder the file was saved to.
				email.Attachments.Add(new Attachment(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Torvavel Austria\\Solar.access\\" + PVSystem.Name + "\\Service mails\\" + fileName));

				email.Send();
				bSend = true;
				log.Info(String.Format("ServiceMessage E-Mail(Test) versendet an: {0}", EMail));
			}
			catch (Exception ex)
			{
				log.Error("ServiceMessage E-Mail(Test) - Fehler senden: " + EMail + " " + ex.Message);
			}

			return bSend;
		}

		/// <summary>
		/// Manual fax to a caller-given number. The service-mail flag is not checked, but FaxSent
		/// stamps are still written when the text is built.
		/// </summary>
		public bool SendFax(string FaxNummer)
		{
			bool bSend = false;

			if (m_DSServiceMessage.DayValues.Count == 0 && m_DSServiceMessage.DayErrorValues.Count == 0)
			{
				return bSend;
			}

			ISenderType fax = senderFactory.Create(SenderFormat.FAX);
			string faxNummer = FaxNummer;

			if (String.IsNullOrEmpty(faxNummer))
			{
				return bSend;
			}

			fax.To = faxNummer;
			log.Info(String.Format("ServiceMessage FAX versenden an: {0}, Anzahl Tage: {1}", faxNummer, m_DSServiceMessage.DayValues.Count));
			string message = GetFAXMessage();
			if (String.IsNullOrEmpty(message))
			{
				return bSend;
			}
			fax.Body = message;
			try
			{
				fax.Send();
				bSend = true;
			}
			catch (Exception ex)
			{
				log.Error("ServiceMessage FAX - Fehler: " + ex.Message);
				throw;
			}
			return bSend;
		}

		/// <summary>
		/// Manual SMS to a caller-given number. Apart from the recipient and the missing
		/// service-mail check, it behaves like SendSMS.
		/// </summary>
		public bool SendSMS(string SMSNummer)
		{
			bool bSend = false;

			if (m_DSServiceMessage.DayValues.Count == 0 && m_DSServiceMessage.DayErrorValues.Count == 0)
			{
				return bSend;
			}

			ISenderType sms = senderFactory.Create(SenderFormat.SMS);
			string smsNummer = SMSNummer;

			if (String.IsNullOrEmpty(smsNummer))
			{
				return bSend;
			}

			sms.To = smsNummer;

			log.Info(String.Format("ServiceMessage SMS versenden an: {0}, Anzahl Tage: {1}", smsNummer, m_DSServiceMessage.DayValues.Count));
			string message = GetSMSMessage();
			if (String.IsNullOrEmpty(message))
			{
				return bSend;
			}
			sms.Body = message;
			try
			{
				sms.Send();
				bSend = true;
			}
			catch (Exception ex)
			{
				log.Error("ServiceMessage SMS - Fehler: " + ex.Message);
				throw;
			}

			return bSend;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Reloads the system, then runs the manual-download error-code check for every inverter
		/// device on every day from StartDate to EndDate inclusive.
		/// </summary>
		private void ComputeErrorMessageDataForManualDownload()
		{
			PVSystem = DaoFactory.GetPVSystemDao().GetById(PVSystem.ID, false);

			// The loop counter keeps StartDate's time of day. If EndDate has an earlier time, the
			// last calendar day is not reached.
			for (DateTime currentDate = StartDate; currentDate <= EndDate; currentDate = currentDate.AddDays(1))
			{
				//Datenbankabfrage Fehlercodes
				foreach (DBDevice currentDevice in PVSystem.InverterDevices)
				{
					ServiceMessageFunctions.CheckErrorMessagesForManDownload(currentDate, currentDevice);
				}//foreach

			}
		}

		/// <summary>
		/// Same loop as the manual-download variant, calling CheckErrorMessages for each day and
		/// inverter.
		/// </summary>
		private void ComputeErrorMessageData()
		{
			PVSystem = DaoFactory.GetPVSystemDao().GetById(PVSystem.ID, false);

			for (DateTime currentDate = StartDate; currentDate <= EndDate; currentDate = currentDate.AddDays(1))
			{
				//Datenbankabfrage Fehlercodes
				foreach (DBDevice currentDevice in PVSystem.InverterDevices)
				{
					ServiceMessageFunctions.CheckErrorMessages(currentDate, currentDevice);
				}//foreach

			}
		}

		/// <summary>
		/// Yield check for the scheduled run. Inverters are classified per day: a result of -1 is
		/// skipped, 0 is recorded as a feed-in error, and anything else is recorded as a deviation
		/// only if the system average reaches ThresHold and IsUnderYieldDeviance reports the
		/// shortfall.
		/// </summary>
		private void ComputeServiceMessageData()
		{
			DateTime startDate;
			DateTime endDate;
			DateTime currentDate;
			double avgkWp;
			double kWp;
			// endDate becomes the later of StartDate and EndDate minus one day, as a date.
			// Example: StartDate 00:00 on day 3 and EndDate 10:00 on day 5 give day 4.
			if (StartDate > EndDate.AddDays(-1))
			{
				startDate = StartDate.Date;
			}
			else
			{
				startDate = EndDate.AddDays(-1).Date;
			}
			endDate = startDate;
			// If that day is today it is moved back one day, because today's yield is still
			// incomplete. In the example, running on day 4 gives an end of day 3.
			if (endDate.Date == DateTime.Now.Date)
			{
				endDate = endDate.AddDays(-1);
			}
			PVSystem = DaoFactory.GetPVSystemDao().GetById(PVSystem.ID, false);
			// The loop still starts at StartDate.Date and runs to the trimmed endDate. With the
			// example, days 3 and 4 are checked.
			for (currentDate = StartDate.Date; currentDate <= endDate; currentDate = currentDate.AddDays(1))
			{
				// avgkWp is the system's per-day value that every inverter on that day is compared
				// with.
				avgkWp = ServiceMessageFunctions.GetAvgkWp(currentDate);
				//Falscheinspeisung checken
				foreach (DBDevice currentDevice in PVSystem.InverterDevices)
				{
					// With DEBUG true, unmonitored inverters are compared as
					// well.
					if (currentDevice.IsMonitored || DEBUG)
					{
						kWp = ServiceMessageFunctions.GetCurrentkWp(currentDate, currentDevice);
						// -1 is skipped here: such inverters get no row for that day.
						if (kWp != -1)
						{
							// A zero yield is reported before the threshold test, so it is flagged
							// even on days whose average is below ThresHold.
							if (kWp == 0)
							{
								ServiceMessageFunctions.FillDayValuesDataTable(currentDate, currentDevice, avgkWp, kWp, ERROR_FEEDIN);
								continue;
							}

							//Abweichung Jahresertrag
							if (avgkWp < PVSystem.ThresHold)
							{
								continue;
							}

							if (!ServiceMessageFunctions.IsUnderYieldDeviance(kWp, avgkWp, PVSystem.YieldDeviance))
							{
								continue;
							}

							ServiceMessageFunctions.FillDayValuesDataTable(currentDate, currentDevice, avgkWp, kWp, ERROR_DEVIATION);

						}
					}
				}//foreach
				// Standard values are filled only for days that received at least one Days row
				// from the checks above.
				if (m_DSServiceMessage.Days.Rows.Contains(currentDate))
				{
					ServiceMessageFunctions.FillStandardValuesDataTable(currentDate);
				}
			}
		}

		/// <summary>
		/// Manual-download yield check over every day from StartDate.Date to EndDate, with no
		/// trimming of today. It uses the same classification as the scheduled check, but
		/// deviations go through FillDayValuesDataTableForManDownload.
		/// </summary>
		public void ComputeServiceMessageDataForManualDownload()
		{
			double avgkWp;
			double kWp;

			PVSystem = DaoFactory.GetPVSystemDao().GetById(PVSystem.ID, false);

			for (DateTime currentDate = StartDate.Date; currentDate <= EndDate; currentDate = currentDate.AddDays(1))
			{
				avgkWp = ServiceMessageFunctions.GetAvgkWp(currentDate);
				//Falscheinspeisung checken
				foreach (DBDevice currentDevice in PVSystem.InverterDevices)
				{
					if (currentDevice.IsMonitored || DEBUG)
					{
						kWp = ServiceMessageFunctions.GetCurrentkWp(currentDate, currentDevice);
						if (kWp != -1)
						{
							if (kWp == 0)
							{
								ServiceMessageFunctions.FillDayValuesDataTable(currentDate, currentDevice, avgkWp, kWp, ERROR_FEEDIN);
								continue;
							}

							//Abweichung Jahresertrag
							if (avgkWp < PVSystem.ThresHold)
							{
								continue;
							}

							if (!ServiceMessageFunctions.IsUnderYieldDeviance(kWp, avgkWp, PVSystem.YieldDeviance))
							{
								continue;
							}

							ServiceMessageFunctions.FillDayValuesDataTableForManDownload(currentDate, currentDevice, avgkWp, kWp, ERROR_DEVIATION);

						}
					}
				}//foreach
				if (m_DSServiceMessage.Days.Rows.Contains(currentDate))
				{
					ServiceMessageFunctions.FillStandardValuesDataTable(currentDate);
				}
			}
		}

		/// <summary>
		/// Marks the energy comparison record for one device and day as sent by the given channel.
		/// It reloads ParentImport first, throws if no report exists for that date and device, and
		/// commits the change in its own transaction.
		/// </summary>
		private void UpdateLog(DateTime currentDate, DBDevice currentDevice, SenderFormat senderType)
		{
			NHibernateDaoFactory factory = new NHibernateDaoFactory();
			ParentImport = factory.GetImport().GetById(ParentImport.ID, false);
			DBEnergyComparison energyComparison = ParentImport.GetEnergyReport(currentDate, currentDevice.ID);
			if (energyComparison == null)
			{
				log.Error(String.Format("Report nicht gefunden DevID: {0} Date:{1} ", currentDevice.ID, currentDate));
				throw new Exception(String.Format("Report nicht gefunden DevID: {0} Date:{1} ", currentDevice.ID, currentDate));
			}

			// Only the timestamp for the given channel is set. Other SenderFormat values change
			// nothing but are still written back.
			switch (senderType)
			{
				case SenderFormat.EMAIL:
					energyComparison.EMailSent = DateTime.Now;
					break;
				case SenderFormat.SMS:
					energyComparison.SMSSent = DateTime.Now;
					break;
				case SenderFormat.FAX:
					energyComparison.FaxSent = DateTime.Now;
					break;
			}

			NHibernateSessionManager.Instance.BeginTransaction();
			DaoFactory.GetEnergyComparison().Update(energyComparison);
			DaoFactory.GetEnergyComparison().CommitChanges();
			NHibernateSessionManager.Instance.CommitTransaction();
		}

		/// <summary>
		/// Builds the SMS text: the quoted system name, then for each day a date line followed by
		/// one line per yield row and per error-code row. Each part is added only while it fits the
		/// limit. Returns null when both tables are empty.
		/// </summary>
		private string GetSMSMessage()
		{
			if (m_DSServiceMessage.DayValues.Count == 0 && m_DSServiceMessage.DayErrorValues.Count == 0)
			{
				return null;
			}
			StringBuilder message = new StringBuilder();
			// bLimitReached is recomputed by each IsMessageToLong call, including each day's
			// header. A later, shorter part can therefore still fit after an earlier one was
			// dropped.
			bool bLimitReached = false;
			string messagePart = "";
			// Counts rows whose part fit, so the remainder can be reported at the end.
			int overFlowSMS = 0;
			message.Append(String.Format("\"{0}\"\r\n", PVSystem.Name));

			foreach (DSServiceMessage.DaysRow day in m_DSServiceMessage.Days)
			{
				messagePart = String.Format("{0}:\r\n", day.Date.ToShortDateString());
				bLimitReached = IsMessageToLong(message, messagePart);

				foreach (DSServiceMessage.DayValuesRow errorValue in day.GetDayValuesRows())
				{
					DBDevice device = null;
					try
					{
						device = PVSystem.FindDevice((int)errorValue.DeviceID);
						// The SENT stamp is written for every yield row, whether or not its line
						// fits in the SMS.
						UpdateLog(day.Date, device, SenderFormat.SMS);
					}
					catch (Exception ex)
					{
						throw new Exception("Fehler bei DB Abfrage SMS: " + ex.Message);
					}
					if (!bLimitReached)
					{
						// Feed-in rows show the translated error text. Deviation rows show energy,
						// unit and percentage difference instead.
						if (errorValue.Error.Equals(ERROR_FEEDIN))
						{
							messagePart =
									String.Format("{0} {1}, {2}\r\n",
									mailText.getMessage("WRName", LanguageID),
									device.NameIndex,
									mailText.getMessage(errorValue.Error, LanguageID));
						}
						else
						{
							messagePart =
									String.Format("{0} {1} {2} {3}, {4}%\r\n",
									mailText.getMessage("WRName", LanguageID),
									device.NameIndex,
									errorValue.Energy,
									errorValue.EnergyUnit,
									errorValue.Difference);
						}
					}
					bLimitReached = IsMessageToLong(message, messagePart);
					if (!bLimitReached) { overFlowSMS++; }
				}

				foreach (DSServiceMessage.DayErrorValuesRow errorValue in day.GetDayErrorValuesRows())
				{
					DBDevice device = null;
					try
					{
						device = GetDevice(errorValue.DeviceID, errorValue.NodeType, errorValue.DeviceType);
					}
					catch (Exception ex)
					{
						throw new Exception("Fehler bei DB Abfrage SMS: " + ex.Message);
					}

					if (!bLimitReached)
					{
						// When the row carries a string-control sub-code, its extra info text
						// takes the place of the inverter name.
						if (errorValue.SubNT_Stringcontrol != -1)
						{
							messagePart =
								String.Format("{0}, {1} {2} \r\n",
								errorValue.WRSpezialMSGZusatzInfo,
								mailText.getMessage("TitleState", LanguageID),
								errorValue.ErrorID);
						}
						else
						{
							messagePart =
								String.Format("{0} {1}, {2} {3}\r\n",
								mailText.getMessage("WRName", LanguageID),
								device.NameIndex,
								mailText.getMessage("TitleState", LanguageID),
								errorValue.ErrorID);
						}
						bLimitReached = IsMessageToLong(message, messagePart);
					}
					if (!bLimitReached) { overFlowSMS++; }
				}
			}//foreach

			if (bLimitReached)
			{
				// Example: 5 yield rows plus 2 error rows, with 4 that fit, gives 3 further
				// warnings added through the MoreWarnings template.
				int moreWarnings = m_DSServiceMessage.DayValues.Count + m_DSServiceMessage.DayErrorValues.Count - overFlowSMS;
				if (moreWarnings > 0)
				{
					message.Append(string.Format(mailText.getMessage("MoreWarnings", LanguageID), moreWarnings));
				}
			}

			return message.ToString();
		}

		/// <summary>
		/// Builds the fax body as plain text: a framed title, then a tab-aligned yield table per
		/// day, then an error-code table. Returns null when both tables are empty.
		/// </summary>
		private string GetFAXMessage()
		{
			if (m_DSServiceMessage.DayValues.Count == 0 && m_DSServiceMessage.DayErrorValues.Count == 0)
			{
				return null;
			}
			string nextLine = "\r\n";
			string doubleLine = "\r\n\r\n";
			string tabChar = "\t";
			StringBuilder message = new StringBuilder();

			message.Append("************************************");
			message.Append(nextLine);
			message.Append(String.Format(mailText.getMessage("ServiceMessage", LanguageID), PVSystem.Name));
			message.Append(nextLine);
			message.Append("************************************");
			message.Append(doubleLine);

			if (m_DSServiceMessage.DayValues.Count != 0)
			{
				// TitleErtragVergleich is a format with two placeholders, filled with the short
				// start and end dates.
				message.Append(String.Format(mailText.getMessage("TitleErtragVergleich", LanguageID),
					StartDate.ToShortDateString(),
					EndDate.ToShortDateString()));
				message.Append(doubleLine);

				message.Append(mailText.getMessage("TitleDate", LanguageID));
				message.Append(tabChar);
				message.Append(tabChar);
				message.Append(tabChar);
				message.Append(mailText.getMessage("WRName", LanguageID));
				message.Append(tabChar);
				message.Append(tabChar);
				message.Append(mailText.getMessage("TitleEnergyFAX", LanguageID));
				message.Append(tabChar);
				message.Append(tabChar);
				message.Append(tabChar);
				message.Append(tabChar);
				message.Append(mailText.getMessage("TitleMeanValueFAX", LanguageID));
				message.Append(tabChar);
				message.Append(tabChar);
				message.Append(mailText.getMessage("TitleError", LanguageID));
				message.Append(tabChar);
				message.Append(tabChar);
				message.Append(tabChar);
				message.Append(mailText.getMessage("TitleDeviationFAX", LanguageID));
				message.Append(tabChar);
				message.Append(nextLine);

				foreach (DSServiceMessage.DaysRow day in m_DSServiceMessage.Days)
				{
					foreach (DSServiceMessage.DayValuesRow dayValue in day.GetDayValuesRows())
					{
						DBDevice device = null; 
						try
						{
							device = PVSystem.FindDevice((int)dayValue.DeviceID);
							// Writes FaxSent for each yield row as it is printed. A missing report
							// throws and aborts the whole fax.
							UpdateLog(day.Date, device, SenderFormat.FAX);
						}
						catch (Exception ex)
						{
							throw new Exception("Fehler bei DB Abfrage Faxmessage: " + ex.Message);
						}
						message.Append(day.Date.ToShortDateString());
						message.Append(tabChar);
						message.Append(tabChar);
						message.Append(device.NameIndex);
						message.Append(tabChar);
						message.Append(tabChar);
						// Values are printed with two decimals, so 3.456 becomes 3.46, using the
						// current culture's decimal separator.
						message.Append(String.Format("{0:0.00} kWh/kWp", dayValue.kWp));
						message.Append(tabChar);
						message.Append(tabChar);
						message.Append(String.Format("{0:0.00} kWh/kWp", dayValue.Avg));
						message.Append(tabChar);
						message.Append(tabChar);
						message.Append(mailText.getMessage(dayValue.Error, LanguageID));
						message.Append(tabChar);
						message.Append(tabChar);
						message.Append(String.Format("{0} %", dayValue.Difference));
						message.Append(nextLine);
					}//foreach dayvalue
					// Each day's block ends with a blank line, even a day with no yield rows.
					message.Append(doubleLine);
				}//foreach day
			}

			if (m_DSServiceMessage.DayErrorValues.Count != 0)
			{
				message.Append(mailText.getMessage("TitleServiceCodes", LanguageID));
				message.Append(nextLine);
				message.Append(mailText.getMessage("TitleDate", LanguageID));
				message.Append(tabChar);
				message.Append(tabChar);
				message.Append(tabChar);
				message.Append(mailText.getMessage("TitleDevice", LanguageID));
				message.Append(tabChar);
				message.Append(tabChar);
				message.Append(mailText.getMessage("TitleState", LanguageID));
				message.Append(nextLine);

				foreach (DSServiceMessage.DaysRow day in m_DSServiceMessage.Days)
				{
					foreach (DSServiceMessage.DayErrorValuesRow errorValue in day.GetDayErrorValuesRows())
					{
						// GetDevice may return an unsaved placeholder for DeviceID -1, whose
						// NameIndex is derived from the node type.
						DBDevice device = GetDevice(errorValue.DeviceID, errorValue.NodeType, errorValue.DeviceType);
						message.Append(day.Date.ToShortDateString());
						message.Append(tabChar);
						message.Append(tabChar);
						if (errorValue.SubNT_Stringcontrol != -1)
						{
							message.Append(errorValue.WRSpezialMSGZusatzInfo);
						}
						else
						{
							message.Append(device.NameIndex);
						}
						message.Append(tabChar);
						message.Append(tabChar);
						message.Append(tabChar);
						message.Append(errorValue.ErrorID);
						message.Append(nextLine);
					}//foreach errorvalue
				}//foreach day
			}

			return message.ToString();
		}

		/// <summary>
		/// Builds the e-mail spreadsheet and stamps EMailSent for each yield row. Rows 0 to 2 hold
		/// the framed title, row 4 the period, row 6 the yield header and data from row 7, with an
		/// empty row after each day. Error codes follow below.
		/// </summary>
		public ExcelFile GetExcelFile()
		{
			if (m_DSServiceMessage.DayValues.Count == 0 && m_DSServiceMessage.DayErrorValues.Count == 0)
			{
				return null;
			}

			// The GemBox license has to be set before an ExcelFile is created.
			SpreadsheetInfo.SetLicense("YOUR-GEMBOX-LICENSE-KEY");

			ExcelFile ef = new ExcelFile();
			int x = 0;
			int y = 0;
			// d is the header row of the yield table. Per-inverter energy headers are written back
			// into this row from column 6.
			int d = 6;

			// The worksheet takes the same name as the file, without the extension.
			ExcelWorksheet ws = ef.Worksheets.Add(GetFilename());

			ws.Cells[x, y].Value = "************************************"; x++;
			ws.Cells[x, y].Value = String.Format(mailText.getMessage("ServiceMessage", LanguageID), PVSystem.Name); x++;
			ws.Cells[x, y].Value = "************************************";

			x = 4;

			if (m_DSServiceMessage.DayValues.Count != 0)
			{
				ws.Cells[x, y].Value = String.Format(mailText.getMessage("TitleErtragVergleich", LanguageID),
					StartDate.ToShortDateString(),
					EndDate.ToShortDateString());
				x = d;
				ws.Cells[x, y].Value = mailText.getMessage("TitleDate", LanguageID);
				ws.Cells[x, y + 1].Value = mailText.getMessage("WRName", LanguageID);
				ws.Cells[x, y + 2].Value = mailText.getMessage("TitleEnergy", LanguageID);
				ws.Cells[x, y + 3].Value = mailText.getMessage("TitleMeanValue", LanguageID);
				ws.Cells[x, y + 4].Value = mailText.getMessage("TitleError", LanguageID);
				ws.Cells[x, y + 5].Value = mailText.getMessage("TitleDeviation", LanguageID);
				x++;

				foreach (DSServiceMessage.DaysRow day in m_DSServiceMessage.Days)
				{
					foreach (DSServiceMessage.DayValuesRow dayValue in day.GetDayValuesRows())
					{
						DBDevice device = null;
						try
						{
							device = PVSystem.FindDevice((int)dayValue.DeviceID);
							UpdateLog(day.Date, device, SenderFormat.EMAIL);
						}
						catch (Exception ex)
						{
							throw new Exception("Fehler bei DB Abfrage Email: " + ex.Message);
						}
						ws.Cells[x, y].Value = day.Date.ToShortDateString();
						ws.Cells[x, y + 1].Value = device.NameIndex;
						ws.Cells[x, y + 2].Value = dayValue.kWp;
						ws.Cells[x, y + 3].Value = dayValue.Avg;
						ws.Cells[x, y + 4].Value = mailText.getMessage(dayValue.Error, LanguageID);
						ws.Cells[x, y + 5].Value = dayValue.Difference;
						// Extra columns start at 6, right after the six fixed ones, one per
						// DaykWhValues row of the day. Example: 3 such rows fill columns 6 to 8 on
						// every yield line and rewrite their headers in row d.
						int i = 6;
						foreach (DSServiceMessage.DaykWhValuesRow daykWhValue in day.GetDaykWhValuesRows())
						{
							DBDevice currentDevice = PVSystem.FindDevice(daykWhValue.DeviceID);
							ws.Cells[d, (y + i)].Value = string.Format(mailText.getMessage("TitleWR", LanguageID), currentDevice.NameIndex, daykWhValue.EnergyUnit);
							ws.Cells[x, (y + i)].Value = daykWhValue.Energy;
							i++;
						}
						x++;
					}//foreach daysvalues
					// Example: a day with 2 yield rows fills rows 7 and 8. The blank row that
					// follows starts the next day at row 10.
					x++;
					y = 0;
				}//foreach day
			}

			if (m_DSServiceMessage.DayErrorValues.Count != 0 && m_DSServiceMessage.DayErrorValues.Count != 0)
			{
				ws.Cells[x, y].Value = mailText.getMessage("TitleServiceCodes", LanguageID);
				x++;
				ws.Cells[x, y].Value = mailText.getMessage("TitleDate", LanguageID);
				ws.Cells[x, y + 1].Value = mailText.getMessage("TitleDevice", LanguageID);
				ws.Cells[x, y + 2].Value = mailText.getMessage("TitleState", LanguageID);
				x++;

				foreach (DSServiceMessage.DaysRow day in m_DSServiceMessage.Days)
				{
					foreach (DSServiceMessage.DayErrorValuesRow errorValue in day.GetDayErrorValuesRows())
					{
						DBDevice device = GetDevice(errorValue.DeviceID, errorValue.NodeType, errorValue.DeviceType);
						// Error rows show the full log time, unlike the yield rows, which show
						// only the short date.
						ws.Cells[x, y].Value = errorValue.LogTime.ToString();

						if (errorValue.SubNT_Stringcontrol != -1)
						{
							ws.Cells[x, y + 1].Value = errorValue.WRSpezialMSGZusatzInfo;
						}
						else
						{
							ws.Cells[x, y + 1].Value = device.NameIndex;
						}

						// The state column holds the translated message with the id in brackets,
						// or the bare id if no translation is found.
						ws.Cells[x, y + 2].Value = GetErrorMessage(errorValue.ErrorID.ToString(), device);
						x++;
					}//foreach errorvalue
				}//foreach day
			}

			return ef;
		}

		/// <summary>
		/// Same sheet layout as GetExcelFile, but no sent timestamps are written and the name
		/// column header uses the WRNameIndex text.
		/// </summary>
		public ExcelFile GetExcelFileForManDownload()
		{
			if (m_DSServiceMessage.DayValues.Count == 0 && m_DSServiceMessage.DayErrorValues.Count == 0)
			{
				return null;
			}

			SpreadsheetInfo.SetLicense("YOUR-GEMBOX-LICENSE-KEY");

			ExcelFile ef = new ExcelFile();
			int x = 0;
			int y = 0;
			int d = 6;

			ExcelWorksheet ws = ef.Worksheets.Add(GetFilename());

			ws.Cells[x, y].Value = "************************************"; x++;
			ws.Cells[x, y].Value = String.Format(mailText.getMessage("ServiceMessage", LanguageID), PVSystem.Name); x++;
			ws.Cells[x, y].Value = "************************************";

			x = 4;

			if (m_DSServiceMessage.DayValues.Count != 0)
			{
				ws.Cells[x, y].Value = String.Format(mailText.getMessage("TitleErtragVergleich", LanguageID),
					StartDate.ToShortDateString(),
					EndDate.ToShortDateString());
				x = d;
				ws.Cells[x, y].Value = mailText.getMessage("TitleDate", LanguageID);
				ws.Cells[x, y + 1].Value = mailText.getMessage("WRNameIndex", LanguageID);
				ws.Cells[x, y + 2].Value = mailText.getMessage("TitleEnergy", LanguageID);
				ws.Cells[x, y + 3].Value = mailText.getMessage("TitleMeanValue", LanguageID);
				ws.Cells[x, y + 4].Value = mailText.getMessage("TitleError", LanguageID);
				ws.Cells[x, y + 5].Value = mailText.getMessage("TitleDeviation", LanguageID);
				x++;

				foreach (DSServiceMessage.DaysRow day in m_DSServiceMessage.Days)
				{
					foreach (DSServiceMessage.DayValuesRow dayValue in day.GetDayValuesRows())
					{
						DBDevice device = null;
						try
						{
							device = PVSystem.FindDevice((int)dayValue.DeviceID);
						}
						catch (Exception ex)
						{
							throw new Exception("Fehler bei DB Abfrage Email: " + ex.Message);
						}
						ws.Cells[x, y].Value = day.Date.ToShortDateString();
						ws.Cells[x, y + 1].Value = device.NameIndex;
						ws.Cells[x, y + 2].Value = dayValue.kWp;
						ws.Cells[x, y + 3].Value = dayValue.Avg;
						ws.Cells[x, y + 4].Value = mailText.getMessage(dayValue.Error, LanguageID);
						ws.Cells[x, y + 5].Value = dayValue.Difference;
						int i = 6;
						foreach (DSServiceMessage.DaykWhValuesRow daykWhValue in day.GetDaykWhValuesRows())
						{
							DBDevice currentDevice = PVSystem.FindDevice(daykWhValue.DeviceID);
							ws.Cells[d, (y + i)].Value = string.Format(mailText.getMessage("TitleWR", LanguageID), currentDevice.NameIndex, daykWhValue.EnergyUnit);
							ws.Cells[x, (y + i)].Value = daykWhValue.Energy;
							i++;
						}
						x++;
					}//foreach daysvalues
					x++;
					y = 0;
				}//foreach day
			}

			if (m_DSServiceMessage.DayErrorValues.Count != 0 && m_DSServiceMessage.DayErrorValues.Count != 0)
			{
				ws.Cells[x, y].Value = mailText.getMessage("TitleServiceCodes", LanguageID);
				x++;
				ws.Cells[x, y].Value = mailText.getMessage("TitleDate", LanguageID);
				ws.Cells[x, y + 1].Value = mailText.getMessage("TitleDevice", LanguageID);
				ws.Cells[x, y + 2].Value = mailText.getMessage("TitleState", LanguageID);
				x++;

				foreach (DSServiceMessage.DaysRow day in m_DSServiceMessage.Days)
				{
					foreach (DSServiceMessage.DayErrorValuesRow errorValue in day.GetDayErrorValuesRows())
					{
						DBDevice device = GetDevice(errorValue.DeviceID, errorValue.NodeType, errorValue.DeviceType);
						ws.Cells[x, y].Value = errorValue.LogTime.ToString();

						if (errorValue.SubNT_Stringcontrol != -1)
						{
							ws.Cells[x, y + 1].Value = errorValue.WRSpezialMSGZusatzInfo;
						}
						else
						{
							ws.Cells[x, y + 1].Value = device.NameIndex;
						}

						ws.Cells[x, y + 2].Value = GetErrorMessage(errorValue.ErrorID.ToString(), device);
						x++;
					}//foreach errorvalue
				}//foreach day
			}

			return ef;
		}

		
		#endregion

		#region private methods

		/// <summary>
		/// Resolves the device for an error row. A real DeviceID is loaded from the database.
		/// DeviceID -1 gets an unsaved device built from the XML device definition for the node and
		/// device type. If that definition cannot be read, the error is logged and rethrown.
		/// </summary>
		private DBDevice GetDevice(int DeviceID, string nodeType, string deviceType)
		{
			IDeviceDao deviceDao = DaoFactory.GetDeviceDao();
			DBDevice device;
			DeviceFactory deviceFactory = DeviceFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.Devices.xml"));
			Device deviceInfo;
			try
			{
				// Node type "1" always uses device type "FE" in the definition lookup, whatever
				// type the row carries.
				if (nodeType.Equals("1"))
				{
					deviceType = "FE";
				}
				deviceInfo = deviceFactory.getDevice(nodeType, deviceType);
			}
			catch (Exception ex)
			{
				log.Error(String.Format("Fehler beim Einlesen des XML Files für NT {0} DT {1} Fehler: {2}", nodeType, deviceType, ex.Message));
				throw;
			}

			if (DeviceID != -1)
			{
				device = deviceDao.GetById(DeviceID, false);
			}
			else
			{
				log.Warn(String.Format("Neue Device gefunden für NT {0} DT {1} [Device ID: {2}]", nodeType, deviceType, DeviceID));
				device = new DBDevice();
				device.PVSystem = new DBPVSystem();
				device.NodeType = nodeType;
				device.DeviceType = deviceType;
				device.DeviceGroup = deviceInfo.Group;
				// The node type is read as hexadecimal, minus the definition's MinValue. Example:
				// node type "1A" is 26, so with MinValue 16 the index is 10.
				device.NameIndex = Convert.ToInt32(device.NodeType, 16) - deviceInfo.MinValue;
			}
			return device;
		}

		/// <summary>
		/// Despite its name, this both tests and appends: the part is added to the message only
		/// when it fits. Example: with cfg_SMSLength 160 the limit is 130, so a 120-character
		/// message plus a 15-character part returns true and nothing is appended.
		/// </summary>
		private bool IsMessageToLong(StringBuilder fullMessage, string messagePart)
		{
			// The setting is read and parsed on every call. A missing or non-numeric value throws
			// here. The 30 characters kept back leave room for the "more warnings" line.
			int SMSLimit = Int32.Parse(ConfigurationManager.AppSettings["cfg_SMSLength"]) - 30;

			if ((fullMessage.Length + messagePart.Length) > SMSLimit)
			{
				return true;
			}
			else
			{
				fullMessage.Append(messagePart);
				return false;
			}
		}

		/// <summary>
		/// Gives a file and worksheet name in the form yyMMdd_Name, with spaces in the system name
		/// turned into underscores.
		/// </summary>
		private string GetFilename()
		{
			string result = PVSystem.Name;
			if (result.Contains(" "))
			{
				result = result.Replace(" ", "_");
			}

			return DateTime.Now.ToString("yyMMdd") + "_" + result;
		}

		/// <summary>
		/// Looks up MSG_&lt;id&gt; in the general error strings, then in a group-specific set for
		/// known inverter groups. Returns "text (id)", or the bare id when no translation exists.
		/// The general text table is active again afterwards.
		/// </summary>
		private string GetErrorMessage(string MsgID, DBDevice Device)
		{
			// Translations are looked up in the culture given by LanguageID.
			CultureInfo culture = CultureInfo.CreateSpecificCulture(LanguageID);
			ResourceText.InitializeResources("LocalnetErrorStrings");
			string result = "";
			try
			{
				string text = ResourceText.GetStringOrNull("MSG_" + MsgID, culture);
				if (String.IsNullOrEmpty(text))
				{
					switch (Device.DeviceGroup)
					{
						case "Wechselrichter_IGPlus_1Phasig":
						case "Wechselrichter_IGPlus_2Phasig":
						case "Wechselrichter_IGPlus_3Phasig":
							ResourceText.InitializeResources("LocalnetErrorStringsDiff_IGPlus");
							break;
						case "Wechselrichter":
							ResourceText.InitializeResources("LocalnetErrorStringsDiff_IG");
							break;
						case "ZentralWechselrichter":
							ResourceText.InitializeResources("LocalnetErrorStringsDiff_IG_ZWR");
							break;
						default:
							break;
					}
					text = ResourceText.GetStringOrNull("MSG_" + MsgID, culture);
				}

				if (!String.IsNullOrEmpty(text))
				{
					result = String.Format("{0} ({1})", text, MsgID);
				}
				else
				{
					// A missing translation is thrown so that it takes the same path as a failed
					// lookup: it is logged, and the bare id is returned.
					throw new Exception();
				}
			}
			catch (Exception)
			{
				log.Error("Fehlernummer nicht in Übersetzungsdatei: " + MsgID);
				result = MsgID;
			}
			// This runs after both the success and the catch path, so later lookups see the
			// default text table again rather than a group-specific one.
			ResourceText.InitializeResources();
			return result;
		}
		#endregion

	}//class
}
