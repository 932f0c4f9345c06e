using System;
using System.Collections.Generic;
using System.Reflection;

namespace Torvavel.Solar.DatCom.SolarAccess
{
    /// <summary>
    /// Sorts lists by the value of a named property of their items.
    /// </summary>
    public class SortLists
    {
        /// <summary>
        /// A new list with the items in ascending order of the property; items with equal values
        /// keep their order. The property's type must be comparable (numbers, strings, dates).
        /// </summary>
        public static List<T> Sort<T>(List<T> list, string propertyName)
        {
            PropertyInfo property = typeof(T).GetProperty(propertyName);
            List<KeyValuePair<int, T>> indexed = new List<KeyValuePair<int, T>>();
            for (int i = 0; i < list.Count; i++)
            {
                indexed.Add(new KeyValuePair<int, T>(i, list[i]));
            }
            indexed.Sort(delegate(KeyValuePair<int, T> x, KeyValuePair<int, T> y)
            {
                int c = Comparer<object>.Default.Compare(property.GetValue(x.Value, null), property.GetValue(y.Value, null));
                return c != 0 ? c : x.Key.CompareTo(y.Key);
            });
            List<T> sorted = new List<T>();
            foreach (KeyValuePair<int, T> item in indexed)
            {
                sorted.Add(item.Value);
            }
            return sorted;
        }
    }
}
