// Stand-in for the host platform's recurrence of a task run every year on a date at a time of day.
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Task
{
    public class YearlySchedule : ScheduleBase
    {
        public YearlySchedule(TimeSpan timeOfDay, int day, int month)
        {
            TimeOfDay = timeOfDay;
            Day = day;
            Month = month;
        }

        public TimeSpan TimeOfDay { get; }

        public int Day { get; }

        public int Month { get; }
    }
}
