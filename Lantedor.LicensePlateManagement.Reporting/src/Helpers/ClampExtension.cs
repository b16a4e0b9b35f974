/*
 * Restricts any IComparable value to the inclusive range min to max, so 5.Clamp(1, 3) gives 3 and
 * 0.Clamp(1, 3) gives 1.
 */
using System;

namespace Lantedor.Synergis.Reporting.AutoVu.Helpers
{
    internal static class ClampExtension
    {
        #region Methods
        public static T Clamp<T>(this T val, T min, T max) where T : IComparable<T>
        {
            if (val.CompareTo(min) < 0) return min;
            if (val.CompareTo(max) > 0) return max;
            return val;
        }
        #endregion
    }
}
