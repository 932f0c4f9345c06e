using System;
using System.Collections;


namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Klasse fuer Zusammenfassen aller Tageswerte fuer ein Kanal
    /// </summary>
    /// <remarks> wird zB. fuer Energiekanal weiter benutzt</remarks>
    public class ChannelDayCollection
    {
        #region members
        /// <summary>
        /// Tageswerte
        /// </summary>
        private SortedList m_Days = new SortedList(new ShortDateComparer());        
        #endregion

        /// <summary>
        /// Vergleicht Tages-Keys (kurzes Datum) chronologisch
        /// </summary>
        private class ShortDateComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                return DateTime.Parse((string)x).CompareTo(DateTime.Parse((string)y));
            }
        }


        /// <summary>
        /// Get/Set der DayCollection
        /// </summary>
        public SortedList Days
        {
            get { return m_Days; }
            set { m_Days = value; }
        }

        /// <summary>
        /// Wert hinzufügen
        /// </summary>
        /// <param name="key">Wert ist key(Datum)</param>
        /// <param name="value">DublWert</param>
        /// <param name="UnitID">Unit</param>
        public void Add(DateTime key, Double value, String UnitID)
        {

            //Wenn Day-Key existiert, schon aggregiert dann neuen Counterstand updaten oder neuer Tag
            if (m_Days.ContainsKey(key.ToShortDateString()))
            {
                ((AggregateContainer)m_Days[key.ToShortDateString()]).Add(value, UnitID);
            }
            else
            {
                AggregateContainer wert = new AggregateContainer();
                wert.Add(value, UnitID);
                m_Days.Add(key.ToShortDateString(), wert);
            }
        }
    }

}
