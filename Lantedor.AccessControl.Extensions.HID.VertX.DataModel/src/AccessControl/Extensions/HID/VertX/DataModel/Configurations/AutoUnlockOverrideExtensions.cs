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
            // Any failure is swallowed, so callers get null rather than an exception.
            try
            {
                // Spans covering at most one day boundary take the single-window path; a span
                // reaching a third calendar date takes the multi-day path.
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
            var dateTime = DateTime.UtcNow.AddDays(-7);
            var dateTime2 = DateTime.UtcNow.AddYears(1);
            var endTime = autoUnlockOverride.EndTime;
            // Clamps the span to a week back and a year ahead of now in UTC; the override times
            // are compared by raw ticks with no Kind conversion.
            if (startTime.Ticks < dateTime.Ticks)
            {
                startTime = dateTime;
            }

            if (endTime.Ticks > dateTime2.Ticks)
            {
                endTime = dateTime2;
            }

            var specificCoverage = new SpecificCoverage();
            var value = new FuzzyAtomicCoverage(new Time(startTime), Time.MaxValue);
            var fuzzyDailyCoverage = new FuzzyDailyCoverage();
            fuzzyDailyCoverage.AddCoverage(value);
            specificCoverage.AddCoverage(new Date(startTime), fuzzyDailyCoverage);
            // Counts calendar days after clamping. If clamping brings num below 1, Range throws,
            // and the catch in GetCoverageInternal then yields null.
            var num = (endTime.Date - startTime.Date).Days;
            // Covers only the whole days strictly between the first and last day. Example: 1st to
            // 4th gives num 3, so the 2nd and 3rd; the partial ends are added separately.
            foreach (var coverage in Enumerable.Range(1, num - 1).Select(i => new Date(startTime.AddDays(i))))
            {
                specificCoverage.AddCoverage(coverage);
            }

            var value2 = new FuzzyAtomicCoverage(Time.MinValue, new Time(endTime));
            var fuzzyDailyCoverage2 = new FuzzyDailyCoverage();
            fuzzyDailyCoverage2.AddCoverage(value2);
            specificCoverage.AddCoverage(new Date(endTime), fuzzyDailyCoverage2);
            return specificCoverage;
        }

        private static ICoverage GetShortCoverage(IDoorAutoUnlockOverride autoUnlockOverride)
        {
            var t = new Time(autoUnlockOverride.StartTime);
            var t2 = new Time(autoUnlockOverride.EndTime);
            // Crossing midnight moves the window's end onto the next day, e.g. 22:00 to 02:00 the
            // next date.
            var coverageDayOffset = autoUnlockOverride.StartTime.Date < autoUnlockOverride.EndTime.Date ? CoverageDayOffset.NextDay : CoverageDayOffset.SameDay;
            var value = new FuzzyAtomicCoverage(t, CoverageDayOffset.SameDay, t2, coverageDayOffset);
            var fuzzyDailyCoverage = new FuzzyDailyCoverage();
            fuzzyDailyCoverage.AddCoverage(value);
            var specificCoverage = new SpecificCoverage();
            specificCoverage.AddCoverage(new Date(autoUnlockOverride.StartTime), fuzzyDailyCoverage);
            return specificCoverage;
        }
    }
}
