// Stand-in for the host platform's calendar date (no time part).
using System;

namespace Lantedor.Sentinel.Common.Config
{
    public struct Date : IComparable<Date>, IEquatable<Date>
    {
        public Date(int year, int month, int day) { Year = year; Month = month; Day = day; }
        /// <summary>The date of the time.</summary>
        public Date(DateTime dateTime) : this(dateTime.Year, dateTime.Month, dateTime.Day) { }
        public int Year { get; }
        public int Month { get; }
        public int Day { get; }
        public DateTime ToDateTime() => new DateTime(Year, Month, Day);
        public int CompareTo(Date other) => ToDateTime().CompareTo(other.ToDateTime());
        public bool Equals(Date other) => Year == other.Year && Month == other.Month && Day == other.Day;
        public override bool Equals(object obj) => obj is Date d && Equals(d);
        public override int GetHashCode() => (Year * 13 + Month) * 32 + Day;
        public override string ToString() => ToDateTime().ToString("yyyy-MM-dd");
    }
}
