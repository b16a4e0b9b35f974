/*
 * Weekly time slot: a day of the week plus an hour and minute in UTC.
 */
using System;

namespace TelroTo.Business.Model
{
    public class WeeklySchedule
    {
        public DayOfWeek ScheduleWeekDay { get; set; }

        public int ScheduleHourUtc { get; set; }

        public int ScheduleMinutesUtc { get; set; }
    }
}
