// Stand-in for the host platform's calendar duration: a count of one calendar unit (2 years, 6 months...). Its text
// is the ISO 8601 form (P2Y, P6M, P10D, PT5H, PT30M, PT45S), also through its TypeConverter (so serializers write it
// as that text).
using System;
using System.ComponentModel;
using System.Globalization;

namespace Lantedor.Platform.Common
{
    /// <summary>
    /// Holds a count and a unit, and turns it into dates and text with DateTime's own arithmetic.
    /// GetApproximateDuration first tries a whole number of calendar months, so that 31 January to
    /// 31 March gives P2M and a multiple of 12 gives years. Only when that fails does it fall back
    /// to the largest whole unit of the elapsed ticks, from days down to seconds. TryParse accepts
    /// only the single-unit forms that ToString writes, with a 'T' telling minutes from months.
    /// </summary>
    [TypeConverter(typeof(GregorianDurationConverter))]
    public struct GregorianDuration : IEquatable<GregorianDuration>
    {
        public GregorianDuration(int value, DurationUnit unit)
        {
            Value = value;
            Unit = unit;
        }

        public int Value { get; }

        public DurationUnit Unit { get; }

        /// <summary>The end of this duration when it starts at <paramref name="start"/>.</summary>
        public DateTime AddTo(DateTime start)
        {
            switch (Unit)
            {
                case DurationUnit.Year: return start.AddYears(Value);
                case DurationUnit.Month: return start.AddMonths(Value);
                case DurationUnit.Day: return start.AddDays(Value);
                case DurationUnit.Hour: return start.AddHours(Value);
                case DurationUnit.Minute: return start.AddMinutes(Value);
                default: return start.AddSeconds(Value);
            }
        }

        /// <summary>
        /// The duration from <paramref name="start"/> to <paramref name="end"/> in the largest unit that counts it
        /// whole; in seconds (rounded down) when none does.
        /// </summary>
        public static GregorianDuration GetApproximateDuration(DateTime start, DateTime end)
        {
            int months = (end.Year - start.Year) * 12 + end.Month - start.Month;
            if (start.AddMonths(months) == end)
                return months % 12 == 0 ? new GregorianDuration(months / 12, DurationUnit.Year) : new GregorianDuration(months, DurationUnit.Month);

            var span = end - start;
            if (span.Ticks % TimeSpan.TicksPerDay == 0) return new GregorianDuration((int)span.TotalDays, DurationUnit.Day);
            if (span.Ticks % TimeSpan.TicksPerHour == 0) return new GregorianDuration((int)span.TotalHours, DurationUnit.Hour);
            if (span.Ticks % TimeSpan.TicksPerMinute == 0) return new GregorianDuration((int)span.TotalMinutes, DurationUnit.Minute);
            return new GregorianDuration((int)span.TotalSeconds, DurationUnit.Second);
        }

        public static bool TryParse(string text, out GregorianDuration duration)
        {
            duration = default(GregorianDuration);
            if (string.IsNullOrEmpty(text) || text.Length < 3 || text[0] != 'P')
                return false;

            bool time = text[1] == 'T';
            string number = text.Substring(time ? 2 : 1, text.Length - (time ? 3 : 2));
            if (!int.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out int value))
                return false;

            switch (text[text.Length - 1])
            {
                case 'Y' when !time: duration = new GregorianDuration(value, DurationUnit.Year); return true;
                case 'M' when !time: duration = new GregorianDuration(value, DurationUnit.Month); return true;
                case 'D' when !time: duration = new GregorianDuration(value, DurationUnit.Day); return true;
                case 'H' when time: duration = new GregorianDuration(value, DurationUnit.Hour); return true;
                case 'M' when time: duration = new GregorianDuration(value, DurationUnit.Minute); return true;
                case 'S' when time: duration = new GregorianDuration(value, DurationUnit.Second); return true;
                default: return false;
            }
        }

        public override string ToString()
        {
            string value = Value.ToString(CultureInfo.InvariantCulture);
            switch (Unit)
            {
                case DurationUnit.Year: return "P" + value + "Y";
                case DurationUnit.Month: return "P" + value + "M";
                case DurationUnit.Day: return "P" + value + "D";
                case DurationUnit.Hour: return "PT" + value + "H";
                case DurationUnit.Minute: return "PT" + value + "M";
                default: return "PT" + value + "S";
            }
        }

        public bool Equals(GregorianDuration other) => Value == other.Value && Unit == other.Unit;

        public override bool Equals(object obj) => obj is GregorianDuration other && Equals(other);

        public override int GetHashCode() => Value * 8 + (int)Unit;

        public static bool operator ==(GregorianDuration left, GregorianDuration right) => left.Equals(right);

        public static bool operator !=(GregorianDuration left, GregorianDuration right) => !left.Equals(right);

        /// <summary>The count of units (same as Value).</summary>
        public int Quantity => Value;

        /// <summary>
        /// The largest whole count of <paramref name="unit"/> that does not exceed this duration, with months of 30 days and
        /// years of 365 days.
        /// </summary>
        public GregorianDuration GetApproximateEquivalentWithoutExceedingOriginal(DurationUnit unit)
        {
            long seconds = (long)Value * ApproximateSeconds(Unit);
            return new GregorianDuration((int)(seconds / ApproximateSeconds(unit)), unit);
        }

        private static long ApproximateSeconds(DurationUnit unit)
        {
            switch (unit)
            {
                case DurationUnit.Year: return 365L * 86400;
                case DurationUnit.Month: return 30L * 86400;
                case DurationUnit.Day: return 86400;
                case DurationUnit.Hour: return 3600;
                case DurationUnit.Minute: return 60;
                default: return 1;
            }
        }
    }
}
