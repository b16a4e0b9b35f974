// Stand-in for the host platform's coverage over specific date spans: dated, disjoint spans kept in order.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public class SpecificCoverage : CoverageBase
    {
        // [start, end) spans, sorted and disjoint.
        private readonly List<KeyValuePair<DateTime, DateTime>> m_spans = new List<KeyValuePair<DateTime, DateTime>>();

        public override CoverageType CoverageType => CoverageType.Specific;

        /// <summary>Covers the day's ranges of the daily coverage on the date.</summary>
        public void AddCoverage(Date date, FuzzyDailyCoverage coverage)
        {
            var day = date.ToDateTime();
            foreach (var range in coverage.RangesOf(day))
                AddSpan(day.AddSeconds(range.Key), day.AddSeconds(range.Value));
        }

        /// <summary>Covers the whole date.</summary>
        public void AddCoverage(Date date) => AddSpan(date.ToDateTime(), date.ToDateTime().AddDays(1));

        public static SpecificCoverage Merge(SpecificCoverage first, SpecificCoverage second)
        {
            var result = new SpecificCoverage();
            foreach (var span in first.m_spans.Concat(second?.m_spans ?? Enumerable.Empty<KeyValuePair<DateTime, DateTime>>()))
                result.AddSpan(span.Key, span.Value);
            return result;
        }

        /// <summary>This coverage less the other's spans.</summary>
        public SpecificCoverage Substract(SpecificCoverage other)
        {
            var result = Merge(this, null);
            foreach (var span in other?.m_spans ?? Enumerable.Empty<KeyValuePair<DateTime, DateTime>>())
            {
                foreach (var covered in result.m_spans.Where(s => s.Key < span.Value && s.Value > span.Key).ToList())
                {
                    result.m_spans.Remove(covered);
                    if (covered.Key < span.Key)
                        result.m_spans.Add(new KeyValuePair<DateTime, DateTime>(covered.Key, span.Key));
                    if (covered.Value > span.Value)
                        result.m_spans.Add(new KeyValuePair<DateTime, DateTime>(span.Value, covered.Value));
                }
                result.m_spans.Sort((a, b) => a.Key.CompareTo(b.Key));
            }
            return result;
        }

        /// <summary>The spans in the given zone's wall clock, turned into UTC.</summary>
        public override CoverageBase GetUniversalTimeCoverage(TimeZoneInfo localTz, DateTime localNow)
        {
            var universal = new SpecificCoverage();
            foreach (var span in m_spans)
                universal.AddSpan(ToUniversalTime(span.Key, localTz), ToUniversalTime(span.Value, localTz));
            return universal;
        }

        /// <summary>Adds every span, cut at each midnight so that each piece lies within one day.</summary>
        public override void GetFlattenedCoverage(Collection<DateSpan> flattened, CoverageDateContext context)
        {
            foreach (var span in m_spans)
            {
                for (var start = span.Key; start < span.Value; start = start.Date.AddDays(1))
                {
                    var end = start.Date.AddDays(1) < span.Value ? start.Date.AddDays(1) : span.Value;
                    flattened.Add(new DateSpan(start, end));
                }
            }
        }

        /// <summary>Puts the spans of the collection in order of their start.</summary>
        public void Sort(Collection<DateSpan> spans)
        {
            var sorted = spans.OrderBy(s => s.StartDate).ThenBy(s => s.EndDate).ToList();
            spans.Clear();
            foreach (var span in sorted)
                spans.Add(span);
        }

        internal override IEnumerable<KeyValuePair<long, long>> RangesOf(DateTime day)
        {
            DateTime dayStart = day.Date, dayEnd = day.Date.AddDays(1);
            return m_spans.Where(s => s.Key < dayEnd && s.Value > dayStart)
                .Select(s => new KeyValuePair<long, long>(
                    (long)((s.Key > dayStart ? s.Key : dayStart) - dayStart).TotalSeconds,
                    (long)((s.Value < dayEnd ? s.Value : dayEnd) - dayStart).TotalSeconds))
                .ToList();
        }

        internal void AddSpan(DateTime start, DateTime end)
        {
            if (end <= start)
                return;
            // Spans touching or overlapping the new one are joined with it.
            foreach (var span in m_spans.Where(s => s.Key <= end && s.Value >= start).ToList())
            {
                start = span.Key < start ? span.Key : start;
                end = span.Value > end ? span.Value : end;
                m_spans.Remove(span);
            }
            m_spans.Add(new KeyValuePair<DateTime, DateTime>(start, end));
            m_spans.Sort((a, b) => a.Key.CompareTo(b.Key));
        }
    }
}
