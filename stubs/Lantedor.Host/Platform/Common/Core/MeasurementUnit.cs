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

        /// <summary>The distance in meters, from kilometers, miles, feet or meters (by the unit's name).</summary>
        public static double ConvertToMeters(Enum unit, double distance)
        {
            string name = unit.ToString();
            if (name.StartsWith("Kilometer", StringComparison.Ordinal))
            {
                return distance * 1000.0;
            }

            if (name.StartsWith("Mile", StringComparison.Ordinal))
            {
                return distance * 1609.344;
            }

            if (name.StartsWith("Feet", StringComparison.Ordinal) || name.StartsWith("Foot", StringComparison.Ordinal))
            {
                return distance * 0.3048;
            }

            return distance;
        }
    }
}
