// Stand-in for the host platform's floating-point helpers (Lantedor.MathEx).
using System;

namespace Lantedor
{
    public static class MathEx
    {
        /// <summary>True when the two values differ by no more than a small fraction of their size (or are equal).</summary>
        public static bool EqualsEpsilon(double value1, double value2)
        {
            if (value1 == value2)
            {
                return true;
            }
            double epsilon = (Math.Abs(value1) + Math.Abs(value2) + 10.0) * 2.2204460492503131E-16;
            double delta = value1 - value2;
            return -epsilon < delta && epsilon > delta;
        }
    }
}
