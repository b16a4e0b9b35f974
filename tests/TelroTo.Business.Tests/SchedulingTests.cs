/*
 * Sets a weekly maintenance window on the shared MaintenanceScheduler singleton and checks which
 * firing times count as inside it.
 */
using System;
using System.IO;
using TelroTo.Business.Model;
using TelroTo.Business.Schedule;
using Xunit;

namespace TelroTo.Business.Tests
{
    /// <summary>Maintenance windows on the Quartz schedule.</summary>
    public class SchedulingTests
    {
        [Fact]
        public void A_weekly_window_accepts_its_own_time_only_and_refuses_an_invalid_hour()
        {
            // There is only one shared instance, so it is stopped in finally to leave nothing
            // running for other tests.
            var scheduler = MaintenanceScheduler.Instance;
            try
            {
                // Hour 25 is outside 0 to 23 and is refused.
                Assert.Throws<InvalidDataException>(() => scheduler.SetMaintenanceSchedule(new WeeklySchedule { ScheduleWeekDay = DayOfWeek.Sunday, ScheduleHourUtc = 25 }));

                // The time is two days ahead, so the window falls on a different weekday from
                // today.
                var now = DateTime.UtcNow.AddDays(2);
                scheduler.SetMaintenanceSchedule(new WeeklySchedule { ScheduleWeekDay = now.DayOfWeek, ScheduleHourUtc = now.Hour, ScheduleMinutesUtc = now.Minute });

                // Seconds are dropped because the schedule holds only hours and minutes.
                var planned = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, DateTimeKind.Utc);
                // Overdue firings are accepted up to two hours after the planned time, never before it.
                Assert.True(scheduler.IsMaintenanceRespectingSchedule(planned.AddMinutes(30)));
                Assert.False(scheduler.IsMaintenanceRespectingSchedule(planned.AddHours(-5)));
                Assert.False(scheduler.IsMaintenanceRespectingSchedule(planned.AddHours(3)));
            }
            finally
            {
                scheduler.StopMaintenanceScheduler();
            }
        }
    }
}
