// Stand-in for the host platform's span of time of a coverage.
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public class DateSpan
    {
        public DateSpan(DateTime start, DateTime end) { Start = start; End = end; }
        public DateTime Start { get; }
        public DateTime End { get; }
    }
}
