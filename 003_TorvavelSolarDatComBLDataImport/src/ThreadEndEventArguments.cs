using System;
using System.Collections;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Handler for ThreadEndEventArguments.
    /// </summary>
    public delegate void ThreadEndEventHandler(object sender, ThreadEndEventArguments e);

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

        public ThreadEndEventArguments() 
        {
        }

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
