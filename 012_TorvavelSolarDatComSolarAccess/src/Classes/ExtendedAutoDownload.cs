/*
 * A plain, mutable holder for a system ID, a count of trials and the time of the last try. The
 * constructor sets all three fields, and the properties read or overwrite them without any checks.
 */
using System;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    public class ExtendedAutoDownload
    {
        private int _SystemID;
        private int _Trials;
        private DateTime _LastTry;

        public int SystemID
        {
            get { return _SystemID; }
            set { _SystemID = value; }
        }

        public int Trials
        {
            get { return _Trials; }
            set { _Trials = value; }
        }

        public DateTime LastTry
        {
            get { return _LastTry; }
            set { _LastTry = value; }
        }

        /// <summary>
        /// The parameters have the same names as the fields, so the this. qualifier is what makes
        /// each assignment reach the field. Without it, each parameter would only be assigned to
        /// itself.
        /// </summary>
        public ExtendedAutoDownload(int _SystemID, int _Trials, DateTime _LastTry)
        {
            this._SystemID = _SystemID;
            this._Trials = _Trials;
            this._LastTry = _LastTry;
        }
    }
}
