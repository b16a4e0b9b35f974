// Stand-in for the host platform's recurrence of a task run every day at a time of day.
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Task
{
    public class DailySchedule : ScheduleBase
    {
        public DailySchedule(TimeSpan timeOfDay)
        {
            TimeOfDay = timeOfDay;
        }

        public TimeSpan TimeOfDay { get; }
    }
}
