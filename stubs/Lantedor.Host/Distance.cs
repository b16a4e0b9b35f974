// Stand-in for the host platform's distance value: an amount in a unit.
using System;

namespace Lantedor
{
    public struct Distance : IEquatable<Distance>
    {
        private Distance(double value, DistanceUnit units)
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
    }
}
