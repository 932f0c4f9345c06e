using System;
using System.Collections;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Eventargument for closing an thread for importing the data
    /// </summary>
    public class ThreadEndEventArguments : EventArgs
    {
        /// <summary>
        /// returns the Valuelist
        /// </summary>
        public Hashtable ValueList
        {
            get { return m_ValueList; }
        }

        private Hashtable m_ValueList = new Hashtable();

        /// <summary>
        /// The table is kept by reference, so changes made by the caller after the event is raised
        /// show through ValueList.
        /// </summary>
        public ThreadEndEventArguments(Hashtable valueList)
        {
            m_ValueList = valueList;
        }
    }
}
