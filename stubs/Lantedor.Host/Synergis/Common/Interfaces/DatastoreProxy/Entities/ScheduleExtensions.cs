// Stand-in for the host platform's schedule helpers: whether a schedule covers a time, from its coverage XML.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public static class ScheduleExtensions
    {
        /// <summary>Whether the schedule's coverage covers the (wall-clock) time.</summary>
        public static bool IsTimeCover(this IBOSchedule schedule, DateTime time)
        {
            var spans = new Collection<DateSpan>();
            CoverageSerializer.Deserialize(schedule.XmlData).GetFlattenedCoverage(spans, CoverageDateContext.FromDateTime(time));
            return spans.Any(s => s.StartDate <= time && time < s.EndDate);
        }
    }
}
