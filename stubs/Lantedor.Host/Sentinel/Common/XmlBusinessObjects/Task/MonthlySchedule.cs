// Stand-in for the host platform's recurrence of a task run every month on a day at a time of day.
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Task
{
    public class MonthlySchedule : ScheduleBase
    {
        public MonthlySchedule(TimeSpan timeOfDay, int day)
        {
            TimeOfDay = timeOfDay;
            Day = day;
        }

        public TimeSpan TimeOfDay { get; }

        public int Day { get; }
    }
}
