namespace Lantedor.Platform.Windows.Controls
{
    using Lantedor.Configuration;
    using Lantedor.Platform.Windows.Controls.Dashboard.Configuration;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Helper class for the time unit.
    /// </summary>
    public static class TimeUnitHelper
    {
        /// <summary>
        /// Number of seconds in one minute.
        /// </summary>
        public const int SecondInAMinute = 60;

        /// <summary>
        /// Number of seconds in one hour.
        /// </summary>
        public const int SecondInAnHour = 3600;

        /// <summary>
        /// Number of seconds in one day.
        /// </summary>
        public const int SecondInADay = 86400;

        /// <summary>
        /// Gets the relative time units.
        /// </summary>
        /// <returns>The units.</returns>
        public static Array GetRelativeTimeUnits()
        {
            // The order matters: CreateValidRelativeTime takes Min and Max of this list, so units
            // are listed smallest to largest.
            List<RelativeTimeUnit> units = new();

            if (AreSecondsIntervalEnabled())
            {
                units.Add(RelativeTimeUnit.Seconds);
            }

            units.Add(RelativeTimeUnit.Minutes);
            units.Add(RelativeTimeUnit.Hours);
            units.Add(RelativeTimeUnit.Days);

            return units.ToArray();
        }

        /// <summary>
        /// Gets the refresh interval in seconds.
        /// </summary>
        /// <param name="relativeUnit">The relative unit.</param>
        /// <param name="value">The value.</param>
        /// <returns>The time unit in seconds.</returns>
        public static int GetRefreshIntervalInSec(RelativeTimeUnit relativeUnit, int value)
        {
            // An unavailable unit, such as Seconds while seconds are disabled, is replaced with an
            // interval of 1 in the nearest allowed unit, so Seconds becomes 1 Minute, that is 60.
            RelativeTime relativeTime = CreateValidRelativeTime(value, relativeUnit);
            int result = relativeTime.Interval;

            // Seconds has no case because the interval is already in seconds. Large values
            // overflow silently outside a checked context: more than 24855 days exceeds
            // int.MaxValue.
            switch (relativeTime.Unit)
            {
                case RelativeTimeUnit.Minutes:
                    result *= SecondInAMinute;
                    break;
                case RelativeTimeUnit.Hours:
                    result *= SecondInAnHour;
                    break;
                case RelativeTimeUnit.Days:
                    result *= SecondInADay;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns a relative time object from a number of seconds.
        /// </summary>
        /// <param name="seconds">The seconds.</param>
        /// <returns>The relative time.</returns>
        public static RelativeTime GetRelativeTimeFromSeconds(int seconds)
        {
            int value;
            RelativeTimeUnit unit;

            // The largest unit that divides exactly wins: 7200 gives 2 Hours and 90 gives 90
            // Seconds. Zero and negative values fall through to Seconds.
            if (seconds >= SecondInADay && seconds % SecondInADay == 0)
            {
                value = seconds / SecondInADay;
                unit = RelativeTimeUnit.Days;
            }
            else if (seconds >= SecondInAnHour && seconds % SecondInAnHour == 0)
            {
                value = seconds / SecondInAnHour;
                unit = RelativeTimeUnit.Hours;
            }
            else if (seconds >= SecondInAMinute && seconds % SecondInAMinute == 0)
            {
                value = seconds / SecondInAMinute;
                unit = RelativeTimeUnit.Minutes;
            }
            else
            {
                value = seconds;
                unit = RelativeTimeUnit.Seconds;
            }

            // With seconds disabled, a value like 90 comes back as 1 Minute, not 90 Seconds.
            return CreateValidRelativeTime(value, unit);
        }

        /// <summary>
        /// Determines whether seconds is a valid refresh criteria.
        /// </summary>
        /// <returns>True if the seconds time unit is available.</returns>
        private static bool AreSecondsIntervalEnabled()
        {
            // A missing configuration section means seconds stay disabled.
            bool enableSecondInterval = false;

            DashboardConfiguration exeConfigurationSection = GlobalConfigurationManager.Instance.GetExeConfigurationSection<DashboardConfiguration>();
            if (exeConfigurationSection is not null)
            {
                enableSecondInterval = exeConfigurationSection.EnableSecondsRefreshInterval;
            }
            return enableSecondInterval;
        }

        /// <summary>
        /// Create a valid relative time object from a interval and a relative time unit
        /// </summary>
        /// <param name="interval">The interval</param>
        /// <param name="timeUnit">The time unit</param>
        /// <returns>Valid model containing valid interval and unit time</returns>
        private static RelativeTime CreateValidRelativeTime(int interval, RelativeTimeUnit timeUnit)
        {
            RelativeTime result;
            RelativeTimeUnit validTimeUnit = timeUnit;
            var values = GetRelativeTimeUnits().OfType<RelativeTimeUnit>();
            if (!values.Contains(validTimeUnit))
            {
                // A replaced unit always gets interval 1, and the original interval is dropped
                // rather than converted.
                int validInterval = 1;
                RelativeTimeUnit minimum = values.Min();
                RelativeTimeUnit maximum = values.Max();
                // The comparison uses the enum's numeric order, so the enum must be declared from
                // smallest to largest unit.
                if (validTimeUnit < minimum)
                {
                    validTimeUnit = minimum;
                }
                else if (validTimeUnit > maximum)
                {
                    validTimeUnit = maximum;
                }

                result = new RelativeTime(validInterval, validTimeUnit);
            }
            else
            {
                result = new RelativeTime(interval, timeUnit);
            }

            return result;
        }
    }
}
