/*
 * Describes one sensor element by sub number, device type and a display name, and offers two
 * orderings for sorting such elements. CompareTo, which sorting uses by default, compares sub
 * numbers as text, while SubNTSorter compares them as numbers. Both reject objects of other types
 * with an ArgumentException.
 */
using System;
using System.Collections.Generic;

using System.Collections;

namespace Torvavel.Solar.DatCom.Plugin.Classes
{
    /// <summary>
    /// Diese Klasse bildet die sprechenden Namen der zugehörigen Mess- bzw. Sensorelemente ab, man kann sich gleich noch die SubNR und den DeviceType davon holen.
    /// </summary>
    [Serializable()]
    public class StrctrlSubNT : IComparable
    {
        #region Deklarationen

        int subNT;
        int DeviceType;
        string description;

        #endregion

        #region IComparer
        /// <summary>
        /// Orders by numeric sub number: nulls sort first, and the sign of the subNT difference
        /// decides, e.g. 3 against 12 gives -9, so 3 comes first.
        /// </summary>
        class AscendingSubNTComparer : IComparer
        {
            #region IComparer Members

            int IComparer.Compare(object x, object y)
            {
                if ((x == null) && (y == null))
                    return 0;
                else if (x == null)
                    return -1;
                else if (y == null)
                    return 1;
                if (x == y)
                    return 0;
                StrctrlSubNT sensor1 = x as StrctrlSubNT;
                if (sensor1 == null)
                    throw new ArgumentException("Ungültiger Objekttyp", "x");
                StrctrlSubNT sensor2 = y as StrctrlSubNT;
                if (sensor2 == null)
                    throw new ArgumentException("Ungültiger Objekttyp", "y");
                return sensor1.subNT - sensor2.subNT;
            }

            #endregion
        }
        #endregion

        public static IComparer SubNTSorter
        {
            // Returns a new comparer on each read; the comparer holds no state, so any instance
            // gives the same order.
            get { return (IComparer)new AscendingSubNTComparer(); }
        }

        /// <summary>
        /// Any element sorts after null. The sub numbers are compared as strings, so 12 sorts
        /// before 3 here, unlike with SubNTSorter.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;

            if (obj == this)
                return 0;

            StrctrlSubNT otherSubNT = obj as StrctrlSubNT;
            if (otherSubNT == null)
                throw new ArgumentException("Ungültiger Objekttyp", "obj");

            return String.Compare(this.subNT.ToString(), otherSubNT.subNT.ToString(), true);
        }
        #region Properties

        public int SubNT
        {
            get
            {
                return subNT;
            }
            set
            {
                subNT = value;
            }
        }

        public int DeviceType_
        {
            get
            {
                return DeviceType;
            }
            set
            {
                DeviceType = value;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        #endregion

        #region Konstruktor

        /// <summary>
        /// Description is not set here and stays null until it is assigned through the property.
        /// </summary>
        public StrctrlSubNT(int _subNT, int _DT)
        {
            subNT = _subNT;
            DeviceType = _DT;
        }

        #endregion

    }
}
