/*
 * Contract for per-device converters. A caller sets the entries (the SortedList Message or the
 * DataRow[] MessageDS), the device and the result DataValues, then calls the matching
 * CalculateValues method and can listen for EventThreadEnde.
 */
using System;
using System.Collections;
using System.Data;

using Torvavel.Solar.DatCom.Database;

namespace Torvavel.Solar.DatCom.BLDataImport
{
	/// <summary>
	/// Summary description for IBCChannelList.
	/// </summary>
    public interface IBCChannelList : IDisposable
    {
        #region Member

       void CalculateValues();

       void CalculateValuesDS();

        SortedList Message { get; set; }
        DataRow[] MessageDS { get; set; }

        DBDevice Device { get; set; }

        ArrayList Werte { get; }

        DateTime LastDownload { set; }

        event ThreadHandler EventThreadEnde;

        DataValues DatavaluesDS { get; set; }
        #endregion
    }
}
