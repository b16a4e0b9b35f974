// Stand-in for the host platform's time of day.
using System;

namespace Lantedor.Sentinel.Common.Config
{
    public struct Time : IComparable<Time>, IEquatable<Time>
    {
        public Time(int hour, int minute, int second) { Hour = hour; Minute = minute; Second = second; }
        /// <summary>The time of day of the time.</summary>
        public Time(DateTime dateTime) : this(dateTime.Hour, dateTime.Minute, dateTime.Second) { }
        public int Hour { get; set; }
        public int Minute { get; set; }
        public int Second { get; }
        public TimeSpan ToTimeSpan() => new TimeSpan(Hour, Minute, Second);
        public int CompareTo(Time other) => ToTimeSpan().CompareTo(other.ToTimeSpan());
        public bool Equals(Time other) => Hour == other.Hour && Minute == other.Minute && Second == other.Second;
        public override bool Equals(object obj) => obj is Time t && Equals(t);
        public override int GetHashCode() => (Hour * 60 + Minute) * 60 + Second;
        public override string ToString() => ToTimeSpan().ToString();

        public static readonly Time MinValue = new Time(0, 0, 0);

        public static readonly Time MaxValue = new Time(23, 59, 59);

        /// <summary>The time of day on the first day (DateTime.MinValue's date).</summary>
        public DateTime ToDateTime() => DateTime.MinValue.Add(ToTimeSpan());

        /// <summary>The time of day of a span; whole days are dropped, so 24:00 gives 00:00.</summary>
        public Time(TimeSpan timeOfDay) : this(timeOfDay.Hours, timeOfDay.Minutes, timeOfDay.Seconds) { }
    }
}
