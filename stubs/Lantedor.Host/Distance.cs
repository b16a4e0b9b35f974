// Stand-in for the host platform's distance value: an amount in a unit.
using System;

namespace Lantedor
{
    public struct Distance : IEquatable<Distance>
    {
        public Distance(double value, DistanceUnit units)
        {
            Value = value;
            Units = units;
        }

        public double Value { get; }

        public DistanceUnit Units { get; }

        public static Distance FromMeters(double meters) => new Distance(meters, DistanceUnit.Meters);

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers, DistanceUnit.Kilometers);

        public static Distance FromFeet(double feet) => new Distance(feet, DistanceUnit.Feet);

        public static Distance FromStatuteMiles(double miles) => new Distance(miles, DistanceUnit.StatuteMiles);

        public bool Equals(Distance other) => Value.Equals(other.Value) && Units == other.Units;

        public override bool Equals(object obj) => obj is Distance other && Equals(other);

        public override int GetHashCode() => Value.GetHashCode() ^ (int)Units;

        public override string ToString() => Value + " " + Units;

        /// <summary>No distance: zero metres.</summary>
        public static readonly Distance Empty = new Distance(0, DistanceUnit.Meters);

        /// <summary>The same distance in another unit (pixels and European feet have no fixed length: not supported).</summary>
        public Distance ToUnitType(DistanceUnit units) => units == Units ? this : new Distance(Value * MetersPer(Units) / MetersPer(units), units);

        private static double MetersPer(DistanceUnit units)
        {
            switch (units)
            {
                case DistanceUnit.Meters: return 1;
                case DistanceUnit.Kilometers: return 1000;
                case DistanceUnit.Feet: return 0.3048;
                case DistanceUnit.StatuteMiles: return 1609.344;
                case DistanceUnit.Yard: return 0.9144;
                case DistanceUnit.Millimeter: return 0.001;
                case DistanceUnit.Inch: return 0.0254;
                default: throw new NotSupportedException("No fixed length for " + units);
            }
        }

        /// <summary>Whether the first distance is the shorter (compared in metres).</summary>
        public static bool operator <(Distance left, Distance right) => left.ToUnitType(DistanceUnit.Meters).Value < right.ToUnitType(DistanceUnit.Meters).Value;

        /// <summary>Whether the first distance is the longer (compared in metres).</summary>
        public static bool operator >(Distance left, Distance right) => left.ToUnitType(DistanceUnit.Meters).Value > right.ToUnitType(DistanceUnit.Meters).Value;
    }
}
