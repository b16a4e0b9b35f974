// Stand-in for the host's distance value: an amount and a unit (m, km, ft, mi). Text is "<amount> <unit>"
// (invariant "g" format); a bare number is meters.
using System;
using System.Globalization;

namespace Lantedor.Platform.Correlation
{
    public struct Distance : IFormattable
    {
        private static readonly string[] s_units = { "m", "km", "ft", "mi" };
        private static readonly double[] s_meters = { 1, 1000, 0.3048, 1609.344 };

        private readonly string _unit;

        private Distance(double value, string unit)
        {
            Value = value;
            _unit = unit;
        }

        public double Value { get; }

        /// <summary>The unit; m for the default distance.</summary>
        public string Unit => _unit ?? "m";

        public static Distance FromMeters(double meters) => new Distance(meters, "m");

        public Distance ToMeters() => FromMeters(Value * s_meters[Array.IndexOf(s_units, Unit)]);

        public static bool TryParse(string text, IFormatProvider provider, out Distance distance)
        {
            distance = default(Distance);
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            text = text.Trim();
            int split = text.Length;
            while (split > 0 && char.IsLetter(text[split - 1]))
            {
                split--;
            }
            var unit = split == text.Length ? "m" : text.Substring(split).ToLowerInvariant();
            if (Array.IndexOf(s_units, unit) < 0 || !double.TryParse(text.Substring(0, split).Trim(), NumberStyles.Float, provider, out var value))
            {
                return false;
            }
            distance = new Distance(value, unit);
            return true;
        }

        public string ToString(string format, IFormatProvider provider) => Value.ToString(format == "g" ? "G" : format, provider) + " " + Unit;

        public override string ToString() => ToString("g", CultureInfo.InvariantCulture);
    }
}
