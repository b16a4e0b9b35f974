/*
 * Turns a door auto-unlock override's start and end times into a coverage schedule.
 * GetCoverageInternal picks a builder by the calendar-day gap between the two dates. A gap of at
 * most one day becomes a single time range on the start date. Longer spans become a partial first
 * day, the whole days between, and a partial last day. Any exception while building is swallowed
 * and null is returned.
 */
using System;
using System.Linq;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    public static class AutoUnlockOverrideExtensions
    {
        public static ICoverage GetCoverageInternal(this IDoorAutoUnlockOverride autoUnlockOverride)
        {
            ICoverage coverageInternal = null;
            try
            {
                // Date drops the time of day, so the gap counts calendar days, not hours. Example:
                // 23:00 on the 1st to 02:00 on the 2nd gives Days 1 and takes the short path.
                coverageInternal = (autoUnlockOverride.EndTime.Date - autoUnlockOverride.StartTime.Date).Days <= 1
                    ? GetShortCoverage(autoUnlockOverride)
                    : GetLongCoverage(autoUnlockOverride);
            }
            catch (Exception)
            {
            }

            return coverageInternal;
        }

        private static ICoverage GetLongCoverage(IDoorAutoUnlockOverride autoUnlockOverride)
        {
            var startTime = autoUnlockOverride.StartTime;
            // Clamps the span to no earlier than seven days before now and no later than one year
            // after now, both taken from UtcNow and compared by Ticks.
            var earliestStart = DateTime.UtcNow.AddDays(-7);
            var latestEnd = DateTime.UtcNow.AddYears(1);
            var endTime = autoUnlockOverride.EndTime;
            if (startTime.Ticks < earliestStart.Ticks)
            {
                startTime = earliestStart;
            }

            if (endTime.Ticks > latestEnd.Ticks)
            {
                endTime = latestEnd;
            }

            var specificCoverage = new SpecificCoverage();
            // The first day is covered from the override's start time through to the end of that
            // day.
            var firstDayRange = new FuzzyAtomicCoverage(new Time(startTime), Time.MaxValue);
            var firstDayCoverage = new FuzzyDailyCoverage();
            firstDayCoverage.AddCoverage(firstDayRange);
            specificCoverage.AddCoverage(new Date(startTime), firstDayCoverage);
            // Counts calendar days after clamping. If clamping brings dayCount below 1, Range throws,
            // and the catch in GetCoverageInternal then yields null.
            var dayCount = (endTime.Date - startTime.Date).Days;
            // Covers only the whole days strictly between the first and last day. Example: 1st to
            // 4th gives dayCount 3, so the 2nd and 3rd; the partial ends are added separately.
            foreach (var coverage in Enumerable.Range(1, dayCount - 1).Select(i => new Date(startTime.AddDays(i))))
            {
                specificCoverage.AddCoverage(coverage);
            }

            // The last day is covered from the start of the day up to the override's end time.
            var lastDayRange = new FuzzyAtomicCoverage(Time.MinValue, new Time(endTime));
            var lastDayCoverage = new FuzzyDailyCoverage();
            lastDayCoverage.AddCoverage(lastDayRange);
            specificCoverage.AddCoverage(new Date(endTime), lastDayCoverage);
            return specificCoverage;
        }

        private static ICoverage GetShortCoverage(IDoorAutoUnlockOverride autoUnlockOverride)
        {
            var startTime = new Time(autoUnlockOverride.StartTime);
            var endTime = new Time(autoUnlockOverride.EndTime);
            // When the end falls on the next date, the range crosses midnight. Example: 22:00 to
            // 06:00 next day uses NextDay, while 08:00 to 17:00 on one date uses SameDay.
            var coverageDayOffset = autoUnlockOverride.StartTime.Date < autoUnlockOverride.EndTime.Date ? CoverageDayOffset.NextDay : CoverageDayOffset.SameDay;
            var value = new FuzzyAtomicCoverage(startTime, CoverageDayOffset.SameDay, endTime, coverageDayOffset);
            var fuzzyDailyCoverage = new FuzzyDailyCoverage();
            fuzzyDailyCoverage.AddCoverage(value);
            var specificCoverage = new SpecificCoverage();
            // The single range is attached only to the start date; the NextDay offset carries it
            // past midnight.
            specificCoverage.AddCoverage(new Date(autoUnlockOverride.StartTime), fuzzyDailyCoverage);
            return specificCoverage;
        }
    }
}
