/*
 * Stores a download time plus one integer flag for each day of the week, and the Weekdays property
 * turns those flags into a Monday-first array of booleans.
 */
using System;

namespace Torvavel.Solar.DatCom.Database.Domain
{
    /// <summary>
    /// Formatter-based serialization writes the private fields, so renaming or retyping them
    /// changes the serialized form.
    /// </summary>
    [Serializable]
    public class DBAutoDownload
    {
        private DateTime m_downloadTime;
        /// <summary>
        /// Each day is an int, not a bool; Weekdays treats only exactly 1 as selected, so 0, 2 or
        /// -1 all read as unselected.
        /// </summary>
        private int m_monday;
        private int m_tuesday;
        private int m_wednesday;
        private int m_thursday;
        private int m_friday;
        private int m_saturday;
        private int m_sunday;

        public DateTime DownloadTime
        {
            get { return m_downloadTime; }
            set { m_downloadTime = value; }
        }
        public int Monday
        {
            get { return m_monday; }
            set { m_monday = value; }
        }
        public int Tuesday
        {
            get { return m_tuesday; }
            set { m_tuesday = value; }
        }
        public int Wednesday
        {
            get { return m_wednesday; }
            set { m_wednesday = value; }
        }
        public int Thursday
        {
            get { return m_thursday; }
            set { m_thursday = value; }
        }
        public int Friday
        {
            get { return m_friday; }
            set { m_friday = value; }
        }
        public int Saturday
        {
            get { return m_saturday; }
            set { m_saturday = value; }
        }
        public int Sunday
        {
            get { return m_sunday; }
            set { m_sunday = value; }
        }

        /// <summary>
        /// Builds a fresh array on every read, so changing the returned array never changes the day
        /// fields. Example: Monday=1, Friday=1 and the rest 0 gives
        /// [true,false,false,false,true,false,false].
        /// </summary>
        public bool[] Weekdays
        {
            get
            {
                bool[] days = new bool[7];
                for (int i = 0; i < days.Length; i++)
                {
                    // Each index only tests its own day, so at most one branch applies per pass;
                    // unmatched entries keep the default false.
                    if (i == 0 && Monday == 1)
                    {
                        days[i] = true;
                    }
                    else if (i == 1 && Tuesday == 1)
                    {
                        days[i] = true;
                    }
                    else if (i == 2 && Wednesday == 1)
                    {
                        days[i] = true;
                    }
                    else if (i == 3 && Thursday == 1)
                    {
                        days[i] = true;
                    }
                    else if (i == 4 && Friday == 1)
                    {
                        days[i] = true;
                    }
                    else if (i == 5 && Saturday == 1)
                    {
                        days[i] = true;
                    }
                    else if (i == 6 && Sunday == 1)
                    {
                        days[i] = true;
                    }
                }

                // Index 0 is Monday and index 6 is Sunday, not the Sunday-first order of
                // DayOfWeek.
                return days;
            }
        }
    }
}
