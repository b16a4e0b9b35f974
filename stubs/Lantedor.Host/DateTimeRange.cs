// Stand-in for the platform's time range (Lantedor.DateTimeRange).
using System;

namespace Lantedor
{
    [Serializable]
    public class DateTimeRange
    {
        public DateTimeRange()
        {
        }

        public DateTimeRange(DateTime startTime, DateTime endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public TimeSpan Duration => EndTime - StartTime;

        public override string ToString() => $"{StartTime:O} - {EndTime:O}";
    }
}
