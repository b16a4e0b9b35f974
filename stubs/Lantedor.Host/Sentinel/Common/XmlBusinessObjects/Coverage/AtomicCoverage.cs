// Stand-in for the host platform's single time range of a day (start to end time).
using System;
using Lantedor.Sentinel.Common.Config;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public class AtomicCoverage : ICloneable
    {
        public AtomicCoverage(Time startTime, Time endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        public Time StartTime { get; set; }

        public Time EndTime { get; set; }

        public object Clone() => new AtomicCoverage(StartTime, EndTime);
    }
}
