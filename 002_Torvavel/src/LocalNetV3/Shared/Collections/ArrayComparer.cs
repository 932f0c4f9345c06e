using System;

namespace Torvavel.LocalNetV3.Shared.Collections
{
    /// <summary>
    /// Provides utility methods to compare arrays.
    /// </summary>
    public class ArrayComparer
    {
        /// <summary>
        /// Determines whether the two specified System.Array instances are equal.
        /// </summary>
        /// <param name="first">The first System.Array to compare, or a null reference</param>
        /// <param name="second">The second System.Array to compare, or a null reference.</param>
        /// <returns>true if the specified System.Array instances are equal; otherwise, false</returns>
        public static bool Equals(Array first, Array second)
        {
            bool res;
            // Two null arrays count as equal; one null and one non-null count as unequal.
            if ((first != null) && (second != null))
            {
                if (first.Length == second.Length)
                {
                    res = true;
                    for (int i = 0; i < first.Length; i++)
                    {
                        // Elements are compared through object.Equals on boxed values, so types
                        // must match: int 1 and long 1 are unequal. first must hold no null
                        // elements, since Equals is called on them.
                        if (!first.GetValue(i).Equals(second.GetValue(i)))
                        {
                            res = false;
                            break;
                        }
                    }
                }
                else
                    res = false;
            }
            else if ((first == null) && (second == null))
                res = true;
            else
                res = false;
            return res;
        }
    }
}
