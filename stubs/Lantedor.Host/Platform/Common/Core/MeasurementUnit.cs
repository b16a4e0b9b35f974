// Stand-in for the host platform's measurement-unit helpers: the abbreviation of a speed in a distance unit per hour.
using System;

namespace Lantedor.Platform.Common.Core
{
    public static class MeasurementUnit
    {
        /// <summary>"km/h" for kilometres, "mph" for miles, else the unit's name followed by "/h".</summary>
        public static string GetUnitSpeedPerHourAbbreviation(Enum unit)
        {
            string name = unit.ToString();
            if (name.StartsWith("Kilometer", StringComparison.Ordinal))
            {
                return "km/h";
            }

            if (name.StartsWith("Mile", StringComparison.Ordinal))
            {
                return "mph";
            }

            return name + "/h";
        }

        /// <summary>The distance in meters, from a distance in the unit numbered <paramref name="unitType"/>
        /// (0 miles, 1 kilometers, as the reports' distance units are numbered).</summary>
        public static double ConvertToMeters(int unitType, double distance)
        {
            switch (unitType)
            {
                case 0:
                    return distance * 1609.344;
                case 1:
                    return distance * 1000.0;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unitType), unitType, "Unknown distance unit");
            }
        }
    }
}
