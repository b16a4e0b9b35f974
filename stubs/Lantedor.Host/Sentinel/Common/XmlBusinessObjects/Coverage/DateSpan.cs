// Stand-in for the host platform's span of time of a coverage ([start, end)).
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public class DateSpan
    {
        public DateSpan(DateTime start, DateTime end) { StartDate = start; EndDate = end; }
        public DateTime StartDate { get; }
        public DateTime EndDate { get; }
    }
}
