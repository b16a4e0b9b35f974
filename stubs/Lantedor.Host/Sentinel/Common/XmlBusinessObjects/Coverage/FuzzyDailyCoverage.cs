// Stand-in for the host platform's coverage of an overlapped day: time ranges whose ends may fall on the day before or after.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public class FuzzyDailyCoverage : CoverageBase
    {
        // Covered ranges in seconds from the day's midnight, the day offset counting as whole days.
        private readonly List<KeyValuePair<long, long>> m_ranges = new List<KeyValuePair<long, long>>();

        /// <summary>An overlapped day repeats every day.</summary>
        public override CoverageType CoverageType => CoverageType.DailyRepetition;

        public void AddCoverage(FuzzyAtomicCoverage coverage) => DailyCoverage.Add(m_ranges, Start(coverage), End(coverage));

        public void RemoveCoverage(FuzzyAtomicCoverage coverage) => DailyCoverage.Remove(m_ranges, Start(coverage), End(coverage));

        /// <summary>How far the range is covered.</summary>
        public OverlapType Contains(FuzzyAtomicCoverage coverage) => DailyCoverage.Overlap(m_ranges, Start(coverage), End(coverage));

        internal override IEnumerable<KeyValuePair<long, long>> RangesOf(DateTime day) => m_ranges.ToList();

        private static long Start(FuzzyAtomicCoverage c) => DaysFrom(c.StartOffset) * DaySeconds + DailyCoverage.ToSeconds(c.StartTime);

        private static long End(FuzzyAtomicCoverage c) => DaysFrom(c.EndOffset) * DaySeconds + DailyCoverage.ToEnd(c.EndTime);

        // Days from the coverage's own day.
        private static long DaysFrom(CoverageDayOffset offset)
        {
            switch (offset)
            {
                case CoverageDayOffset.Previous: return -1;
                case CoverageDayOffset.Next:
                case CoverageDayOffset.NextDay: return 1;
                case CoverageDayOffset.Following: return 2;
                default: return 0;
            }
        }
    }
}
