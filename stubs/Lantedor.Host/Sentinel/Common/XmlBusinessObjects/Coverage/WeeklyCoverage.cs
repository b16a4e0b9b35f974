// Stand-in for the host platform's coverage of a week: a daily coverage per day of the week.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public class WeeklyCoverage : CoverageBase
    {
        private readonly Dictionary<DayOfWeek, DailyCoverage> m_days = new Dictionary<DayOfWeek, DailyCoverage>();

        public override CoverageType CoverageType => CoverageType.Weekly;

        internal override IEnumerable<KeyValuePair<long, long>> RangesOf(DateTime day)
            => this[day.DayOfWeek]?.RangesOf(day) ?? Enumerable.Empty<KeyValuePair<long, long>>();

        /// <summary>The coverage of the day; null when nothing was set for it.</summary>
        public DailyCoverage this[DayOfWeek day]
        {
            get => m_days.TryGetValue(day, out var daily) ? daily : null;
            set => m_days[day] = value;
        }

        public void AddCoverage(AtomicCoverage coverage, WeekDays days)
        {
            foreach (var day in DaysOf(days))
            {
                if (this[day] == null)
                    this[day] = new DailyCoverage();
                this[day].AddCoverage(coverage);
            }
        }

        public void RemoveCoverage(AtomicCoverage coverage, WeekDays days)
        {
            foreach (var day in DaysOf(days))
                this[day]?.RemoveCoverage(coverage);
        }

        /// <summary>Full when the range is covered on every given day, None when on none of them.</summary>
        public OverlapType Contains(AtomicCoverage coverage, WeekDays days)
        {
            var overlaps = DaysOf(days).Select(day => this[day]?.Contains(coverage) ?? OverlapType.None).ToList();
            if (overlaps.Count == 0 || overlaps.All(o => o == OverlapType.None))
                return OverlapType.None;
            return overlaps.All(o => o == OverlapType.Full) ? OverlapType.Full : OverlapType.Partial;
        }

        private static IEnumerable<DayOfWeek> DaysOf(WeekDays days) =>
            Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>().Where(day => ((int)days & (1 << (int)day)) != 0);
    }
}
