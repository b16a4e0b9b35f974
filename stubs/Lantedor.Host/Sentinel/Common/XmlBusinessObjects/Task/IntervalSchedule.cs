// Stand-in for the host platform's recurrence of a task run at a fixed interval.
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Task
{
    public class IntervalSchedule : ScheduleBase
    {
        public IntervalSchedule(TimeSpan interval)
        {
            Interval = interval;
        }

        public TimeSpan Interval { get; }
    }
}
