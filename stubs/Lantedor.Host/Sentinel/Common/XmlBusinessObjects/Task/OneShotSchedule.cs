// Stand-in for the host platform's recurrence of a task run once, at a given time.
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Task
{
    public class OneShotSchedule : ScheduleBase
    {
        public OneShotSchedule(DateTime time)
        {
            Time = time;
        }

        public DateTime Time { get; }
    }
}
