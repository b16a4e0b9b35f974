// Stand-in for the host platform's date helpers.
using System;

namespace Lantedor.Utils
{
    public static class DateTimeHelper
    {
        /// <summary>The number of days of the month (1 to 12), in a leap year or not.</summary>
        public static int DaysInMonth(int month, bool isLeapYear) => DateTime.DaysInMonth(isLeapYear ? 2000 : 2001, month);
    }
}
