// Stand-in for the host platform's coverage of one day: the time ranges of the day that are covered.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public class DailyCoverage : CoverageBase, ICloneable
    {
        // Covered ranges in seconds of the day, [start, end), sorted and disjoint.
        private readonly List<KeyValuePair<long, long>> m_ranges = new List<KeyValuePair<long, long>>();

        /// <summary>A coverage of the whole day (a new instance each time).</summary>
        public static DailyCoverage AllDay
        {
            get
            {
                var coverage = new DailyCoverage();
                coverage.AddCoverage(new AtomicCoverage(Time.MinValue, Time.MaxValue));
                return coverage;
            }
        }

        /// <summary>A coverage of nothing (a new instance each time).</summary>
        public static DailyCoverage Empty => new DailyCoverage();

        public override CoverageType CoverageType => CoverageType.Daily;

        internal override IEnumerable<KeyValuePair<long, long>> RangesOf(DateTime day) => m_ranges.ToList();

        /// <summary>The covered ranges, in order.</summary>
        public IEnumerable<AtomicCoverage> Items => m_ranges.Select(r => new AtomicCoverage(ToTime(r.Key), ToTime(r.Value))).ToList();

        public void AddCoverage(AtomicCoverage coverage) => Add(m_ranges, ToSeconds(coverage.StartTime), ToEnd(coverage.EndTime));

        public void RemoveCoverage(AtomicCoverage coverage) => Remove(m_ranges, ToSeconds(coverage.StartTime), ToEnd(coverage.EndTime));

        /// <summary>How far the range is covered.</summary>
        public OverlapType Contains(AtomicCoverage coverage) => Overlap(m_ranges, ToSeconds(coverage.StartTime), ToEnd(coverage.EndTime));

        public object Clone()
        {
            var clone = new DailyCoverage();
            clone.m_ranges.AddRange(m_ranges);
            return clone;
        }

        internal static long ToSeconds(Time time) => time.Hour * 3600L + time.Minute * 60L + time.Second;

        // The last second of the day closes the day.
        internal static long ToEnd(Time time) => time.Equals(Time.MaxValue) ? DaySeconds : ToSeconds(time);

        private static Time ToTime(long seconds) => seconds >= DaySeconds ? Time.MaxValue : new Time((int)(seconds / 3600), (int)(seconds / 60 % 60), (int)(seconds % 60));

        internal static void Add(List<KeyValuePair<long, long>> ranges, long start, long end)
        {
            if (end <= start)
                return;
            // Ranges touching or overlapping the new one are merged into it.
            foreach (var r in ranges.Where(r => r.Key <= end && r.Value >= start).ToList())
            {
                start = Math.Min(start, r.Key);
                end = Math.Max(end, r.Value);
                ranges.Remove(r);
            }
            ranges.Add(new KeyValuePair<long, long>(start, end));
            ranges.Sort((a, b) => a.Key.CompareTo(b.Key));
        }

        internal static void Remove(List<KeyValuePair<long, long>> ranges, long start, long end)
        {
            if (end <= start)
                return;
            foreach (var r in ranges.Where(r => r.Key < end && r.Value > start).ToList())
            {
                ranges.Remove(r);
                if (r.Key < start)
                    ranges.Add(new KeyValuePair<long, long>(r.Key, start));
                if (r.Value > end)
                    ranges.Add(new KeyValuePair<long, long>(end, r.Value));
            }
            ranges.Sort((a, b) => a.Key.CompareTo(b.Key));
        }

        internal static OverlapType Overlap(List<KeyValuePair<long, long>> ranges, long start, long end)
        {
            if (end <= start)
                return OverlapType.None;
            long covered = ranges.Sum(r => Math.Max(0, Math.Min(end, r.Value) - Math.Max(start, r.Key)));
            return covered == 0 ? OverlapType.None : covered >= end - start ? OverlapType.Full : OverlapType.Partial;
        }
    }
}
