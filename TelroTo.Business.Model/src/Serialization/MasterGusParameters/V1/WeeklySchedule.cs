/*
 * Builds a weekly UTC time slot from an XML element by reading the day, hour and minute in that
 * order. Each read has its own fallback for a missing or unparsable child, so one bad value does
 * not reset the others, and a null element yields Sunday at 00:00.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace TelroTo.Business.Model.Serialization.MasterGusParameters.V1
{
    /// <summary>
    /// Represents the schedule in which a system is allowed to launch an operation once a week.
    /// </summary>
    public class WeeklySchedule
    {
        private XElement _xElement;

        public DayOfWeek ScheduleWeekDay { get; set; }

        public int ScheduleHourUtc { get; set; }

        public int ScheduleMinutesUtc { get; set; }


        public WeeklySchedule()
        { }

        public WeeklySchedule(XElement xElement)
        {
            _xElement = xElement;

            SetScheduleWeekDay();
            SetScheduleHourUtc();
            SetScheduleMinutesUtc();
        }

        #region Deserialization

        private void SetScheduleWeekDay()
        {
            try
            {
                DayOfWeek scheduleWeekDay;
                // Enum.TryParse also takes numeric text, so "3" gives Wednesday. A missing child
                // throws on Value and falls to the catch.
                var successfulParse = Enum.TryParse(_xElement.Elements("ScheduleWeekDay").FirstOrDefault().Value, out scheduleWeekDay);

                ScheduleWeekDay = successfulParse ? scheduleWeekDay : DayOfWeek.Sunday;
            }
            catch
            {
                ScheduleWeekDay = DayOfWeek.Sunday;
            }
        }

        private void SetScheduleHourUtc()
        {
            try
            {
                // Any integer is kept, with no 0–23 clamp. Text like "7.5" throws and gives 0.
                int scheduleHour = int.Parse(_xElement.Elements("ScheduleHourUtc").FirstOrDefault().Value);
                ScheduleHourUtc = scheduleHour;
            }
            catch
            {
                ScheduleHourUtc = 0;
            }
        }

        private void SetScheduleMinutesUtc()
        {
            try
            {
                // Minutes follow the same rule, with 0 as the fallback.
                int scheduleMinutes = int.Parse(_xElement.Elements("ScheduleMinutesUtc").FirstOrDefault().Value);
                ScheduleMinutesUtc = scheduleMinutes;
            }
            catch
            {
                ScheduleMinutesUtc = 0;
            }
        }
        #endregion Deserialization
    }
}
