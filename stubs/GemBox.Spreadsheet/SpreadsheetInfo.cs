// Stand-in for the GemBox.Spreadsheet library, which can't be had here. Workbooks are kept in memory;
// SaveCsv writes CSV and SaveXls hands the workbook on to NPOI.
namespace GemBox.Spreadsheet
{
    /// <summary>
    /// Library-wide settings.
    /// </summary>
    public static class SpreadsheetInfo
    {
        /// <summary>
        /// Takes any key and unlocks nothing: the key is not checked and nothing depends on it.
        /// </summary>
        public static void SetLicense(string licenseKey)
        {
        }
    }
}
