// Stand-in for the host platform's coverage of an overlapped day: time ranges whose ends may fall on the day before or after.
using System.Collections.Generic;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public class FuzzyDailyCoverage : CoverageBase
    {
        // Covered ranges in seconds, the day offset (in its order) counting as whole days.
        private readonly List<KeyValuePair<long, long>> m_ranges = new List<KeyValuePair<long, long>>();

        public void AddCoverage(FuzzyAtomicCoverage coverage) => DailyCoverage.Add(m_ranges, Start(coverage), End(coverage));

        public void RemoveCoverage(FuzzyAtomicCoverage coverage) => DailyCoverage.Remove(m_ranges, Start(coverage), End(coverage));

        /// <summary>How far the range is covered.</summary>
        public OverlapType Contains(FuzzyAtomicCoverage coverage) => DailyCoverage.Overlap(m_ranges, Start(coverage), End(coverage));

        private static long Start(FuzzyAtomicCoverage c) => (long)c.StartOffset * 86400 + DailyCoverage.ToSeconds(c.StartTime);

        private static long End(FuzzyAtomicCoverage c) => (long)c.EndOffset * 86400 + DailyCoverage.ToEnd(c.EndTime);
    }
}
