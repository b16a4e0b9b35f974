// Stand-in for the host platform's recurrence of a task run every week at a time of day.
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Task
{
    public class WeeklySchedule : ScheduleBase
    {
        public WeeklySchedule(TimeSpan timeOfDay)
        {
            TimeOfDay = timeOfDay;
        }

        public TimeSpan TimeOfDay { get; }
    }
}
