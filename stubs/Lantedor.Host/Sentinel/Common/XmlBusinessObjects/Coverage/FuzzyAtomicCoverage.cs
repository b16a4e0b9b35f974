// Stand-in for the host platform's time range of an overlapped day (each end on the previous, same or following day).
using System;
using Lantedor.Sentinel.Common.Config;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Coverage
{
    public class FuzzyAtomicCoverage : ICloneable
    {
        public FuzzyAtomicCoverage(Time startTime, CoverageDayOffset startOffset, Time endTime, CoverageDayOffset endOffset)
        {
            StartTime = startTime;
            StartOffset = startOffset;
            EndTime = endTime;
            EndOffset = endOffset;
        }

        /// <summary>A range within the same day.</summary>
        public FuzzyAtomicCoverage(Time startTime, Time endTime)
            : this(startTime, CoverageDayOffset.SameDay, endTime, CoverageDayOffset.SameDay)
        {
        }

        public Time StartTime { get; set; }

        public CoverageDayOffset StartOffset { get; set; }

        public Time EndTime { get; set; }

        public CoverageDayOffset EndOffset { get; set; }

        public object Clone() => new FuzzyAtomicCoverage(StartTime, StartOffset, EndTime, EndOffset);
    }
}
