// Stand-in for the host platform's schedule coverage base: a coverage gives the covered time ranges of each day,
// and turns them into dated spans (specific coverage) over a window.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public abstract class CoverageBase : ICoverage
    {
        internal const long DaySeconds = 24 * 3600;

        /// <summary>The zone whose wall clock the coverage's times are in; null when they are taken as they are.</summary>
        internal TimeZoneInfo TimeZone { get; set; }

        public abstract CoverageType CoverageType { get; }

        /// <summary>The covered ranges of a day, in seconds from that day's midnight (a range may reach into the days around it).</summary>
        internal abstract IEnumerable<KeyValuePair<long, long>> RangesOf(DateTime day);

        /// <summary>The dated spans of the coverage on the days from start's date for the duration's days.</summary>
        public SpecificCoverage ConvertToSpecific(DateTime start, TimeSpan duration)
        {
            var first = ToWallClock(start).Date;
            var days = (int)Math.Ceiling(duration.TotalDays);
            DateTime windowStart = FromWallClock(first), windowEnd = FromWallClock(first.AddDays(days));
            var result = new SpecificCoverage();
            // The day before may reach into the first day.
            for (var i = -1; i < days; i++)
            {
                var day = first.AddDays(i);
                foreach (var range in RangesOf(day))
                {
                    var spanStart = FromWallClock(day.AddSeconds(range.Key));
                    var spanEnd = FromWallClock(day.AddSeconds(range.Value));
                    result.AddSpan(spanStart < windowStart ? windowStart : spanStart, spanEnd > windowEnd ? windowEnd : spanEnd);
                }
            }
            return result;
        }

        /// <summary>The coverage with its times read in the given zone, so that its spans come out in UTC.</summary>
        public virtual CoverageBase GetUniversalTimeCoverage(TimeZoneInfo localTz, DateTime localNow)
        {
            var clone = (CoverageBase)MemberwiseClone();
            clone.TimeZone = localTz;
            return clone;
        }

        /// <summary>Adds the coverage's spans, each within one day, to the collection; a repeating coverage gives those of the context's day.</summary>
        public virtual void GetFlattenedCoverage(Collection<DateSpan> flattened, CoverageDateContext context)
            => ConvertToSpecific(context.Date, TimeSpan.FromDays(1)).GetFlattenedCoverage(flattened, context);

        private DateTime ToWallClock(DateTime time)
            => TimeZone == null ? time : TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(time, DateTimeKind.Utc), TimeZone);

        private DateTime FromWallClock(DateTime time) => TimeZone == null ? time : ToUniversalTime(time, TimeZone);

        internal static DateTime ToUniversalTime(DateTime wallClock, TimeZoneInfo timeZone)
        {
            wallClock = DateTime.SpecifyKind(wallClock, DateTimeKind.Unspecified);
            // A wall-clock time skipped by a daylight saving change starts an hour later.
            return TimeZoneInfo.ConvertTimeToUtc(timeZone.IsInvalidTime(wallClock) ? wallClock.AddHours(1) : wallClock, timeZone);
        }
    }
}
