/*
 * Collects the logged errors of every device in one PV system into a spreadsheet, saves it as a
 * CSV file, writes an encrypted copy beside it and then deletes the plain CSV. SaveExcelFile is
 * the entry point: it first calls WriteExcelEntries, which fills a worksheet of the shared
 * excelFile, and then saves, encrypts and deletes. Both the folder and the file names come from
 * the system's Name.
 */
using System;
using System.Collections.Generic;
using Torvavel.Solar.DatCom.Database;
using Torvavel.Solar.DatCom.Resource;
using Torvavel.Solar.DatCom.Utils;
using GemBox.Spreadsheet;
using System.IO;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    public class SupportFile
    {
        #region Private Data

        /// <summary>
        /// Supplies the Devices whose errors become rows, and the Name used for both the folder and
        /// the file name.
        /// </summary>
        private readonly DBPVSystem PVSystem;
        private readonly NHibernateDaoFactory dao = new NHibernateDaoFactory();
        /// <summary>
        /// Shared by WriteExcelEntries and SaveExcelFile, so each SaveExcelFile call adds another
        /// worksheet to this same instance.
        /// </summary>
        readonly ExcelFile excelFile = new ExcelFile();

        #endregion Private Data

        #region Private methods

        public SupportFile(DBPVSystem pvSystem)
        {
            PVSystem = pvSystem;
        }


        private void WriteExcelEntries()
        {
            ExcelWorksheet worksheet;
            worksheet = excelFile.Worksheets.Add("TORVAVEL SupportFile V1.2");

            // Row 0 holds the headers, which is why data rows start at index 1.
            worksheet.Cells[0, 0].Value = "NodeType";
            worksheet.Cells[0, 1].Value = "PS";
            worksheet.Cells[0, 2].Value = "Log Datum";
            worksheet.Cells[0, 3].Value = "Fehlerklasse";
            worksheet.Cells[0, 4].Value = "Fehlernummer";
            worksheet.Cells[0, 5].Value = "SMS";
            worksheet.Cells[0, 6].Value = "Error_Msg_EX";

            int rowsindex = 1;
            IList<DBLogError> lErrors;
            string deviceName;
            // Writes one row per logged error of each device, so a device with no errors adds no
            // rows.
            foreach (DBDevice pvDevice in PVSystem.Devices)
            {
                lErrors = dao.GetLogErrorDao().QueryDeviceErrors(pvDevice.ID);
                foreach (DBLogError error in lErrors)
                {
                    // The device group is checked again for every error, so deviceName is rebuilt
                    // for each row. Any group not listed here falls through to the DeviceUnknown
                    // text, which is given only the node type.
                    if (pvDevice.DeviceGroup.Equals("Wechselrichter")
                        || pvDevice.DeviceGroup.Equals("ZentralWechselrichter")
                        || pvDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_1Phasig")
                        || pvDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_2Phasig")
                        || pvDevice.DeviceGroup.Equals("Wechselrichter_IGPlus_3Phasig"))
                    {
                        deviceName = string.Format(ResourceText.GetString("WR"), pvDevice.NameIndex, GeneralMethod.BaseToDecimal(pvDevice.NodeType));
                    }
                    else if (pvDevice.DeviceGroup.Equals("Sensorkarte"))
                    {
                        deviceName = string.Format(ResourceText.GetString("SC"), pvDevice.NameIndex, GeneralMethod.BaseToDecimal(pvDevice.NodeType));
                    }
                    else
                    {
                        deviceName = string.Format(ResourceText.GetString("DeviceUnknown"), GeneralMethod.BaseToDecimal(pvDevice.NodeType));
                    }
                    worksheet.Cells[rowsindex, 0].Value = deviceName;
                    worksheet.Cells[rowsindex, 1].Value = Convert.ToInt32(error.ID.ErrorSubdevice);
                    worksheet.Cells[rowsindex, 2].Value = error.ID.LogDate.ToString();
                    // With an integer ErrorID such as 512, this column gets 5 and the next one
                    // gets 512.
                    worksheet.Cells[rowsindex, 3].Value = error.ID.ErrorID / 100;
                    worksheet.Cells[rowsindex, 4].Value = error.ID.ErrorID;
                    
                    // Any value other than 1 writes "False", and the same holds for ErrorVariety
                    // below.
                    if (error.SendErrorMessage == 1)
                    {
                        worksheet.Cells[rowsindex, 5].Value = "True";
                    }
                    else
                    {
                        worksheet.Cells[rowsindex, 5].Value = "False";
                    }
                    if (error.ErrorVariety == 1)
                    {
                        worksheet.Cells[rowsindex, 6].Value = "True";
                    }
                    else
                    {
                        worksheet.Cells[rowsindex, 6].Value = "False";
                    }
                    rowsindex++;
                }
            }
        }
        #endregion Private Methods


        #region Public Methods
        public void SaveExcelFile()
        {
            WriteExcelEntries();

            // Builds the path ProgramFiles\Torvavel Austria\Solar.access\<Name>\<Name>.csv. The
            // encrypted name below is the same path with ".enc" appended.
            var fileName = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) +
                  @"\Torvavel Austria\Solar.access\" + this.PVSystem.Name + @"\" + PVSystem.Name + ".csv";

            var encFileName =
                 Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\Torvavel Austria\Solar.access\" + this.PVSystem.Name + @"\" + PVSystem.Name +
                 ".csv.enc";

            // If the CSV cannot be saved, the exception is passed on before encryption, so no .enc
            // file is written and nothing is deleted.
            try
            {
                excelFile.SaveCsv(fileName, ',');

            }
            catch (Exception)
            {
                //Zugriff verweigert
                throw;
            } 



            Encrypt.EncryptFile(fileName, encFileName, "ENCRYPTION_PASSWORD_PLACEHOLDER");

            // The plain CSV is deleted only after EncryptFile returns. If encryption throws, the
            // CSV stays on disk.
            File.Delete(fileName);
        }
        #endregion Public methods
    }
}
