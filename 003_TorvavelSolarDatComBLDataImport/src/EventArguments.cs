using System;
using Torvavel.Solar.DatCom.Database;


namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Eventargument for saving an record in DB
    /// </summary>
    public class EventArguments : EventArgs
    {
        DataValues set = new DataValues();

        /// <summary>
        /// The default DataValues built by the field initializer is replaced here, so Set is null
        /// if null is passed in.
        /// </summary>
        public EventArguments(DataValues s)
        {
            set = s;
        }
        public DataValues Set
        {
            get { return set; }
        }
    }
}
