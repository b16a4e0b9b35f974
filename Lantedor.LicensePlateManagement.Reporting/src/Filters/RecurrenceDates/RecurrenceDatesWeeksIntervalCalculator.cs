namespace Lantedor.Synergis.Reporting.AutoVu.Filters.RecurrenceDates
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Lantedor.Platform.Common.DateAndTime;

    /// <summary>
    /// Calculates the interval dates for a weekly recurrence pattern.
    /// </summary>
    public class RecurrenceDatesWeeksIntervalCalculator : RecurrenceDatesIntervalCalculator
    {
        #region Properties

        /// <summary>Gets or sets the week days.</summary>
        /// <value>The week days.</value>
        public HashSet<WeekDays> WeekDays { get; set; }

        /// <summary>Gets the selected days.</summary>
        /// <value>The selected days.</value>
        private int[] m_selectedDays => Enum.GetValues(typeof(WeekDays))
            .OfType<WeekDays>()
            .Where(x => WeekDays.Contains(x))
            .Select(x => (int)x)
            .ToArray();

        #endregion
        /// <summary>
        /// Advances to the next interval.
        /// </summary>
        protected override void AdvanceToNextInterval()
        {
            // The dates below are the user's local days, not those of the UTC start.
            CurrentStartDateTime = RemoveUtcOffset(CurrentStartDateTime);
            var lastSelectedIntervalStart = CurrentStartDateTime;
            // On the last selected weekday of the week, jump RepeatRate weeks ahead and return to
            // that week's Sunday (DayOfWeek 0). With days {Mon, Fri}, RepeatRate 2 and Friday the
            // 5th, this lands on the 19th, and the scan below then finds Monday the 20th.
            if ((int)lastSelectedIntervalStart.DayOfWeek == m_selectedDays.Max())
            {
                lastSelectedIntervalStart = lastSelectedIntervalStart.AddDays(RepeatRate * 7);
                lastSelectedIntervalStart = GetFirstDayOfWeek(lastSelectedIntervalStart);
                // Sunday is used directly only when it is selected; otherwise the forward scan
                // starts from that Sunday.
                if (IsDayValid(lastSelectedIntervalStart))
                {
                    ComputeIntervalTime(AdjustDateToMidnight(lastSelectedIntervalStart));
                    return;
                }
            }

            // Also reached when the current day is not the last selected one, and steps one day at
            // a time to the next selected weekday.
            var newIntervalStart = GetNextSelectedWeekDay(lastSelectedIntervalStart);
            newIntervalStart = AdjustDateToMidnight(newIntervalStart);
            ComputeIntervalTime(newIntervalStart);
        }

        /// <summary>
        /// Initialize the first interval.
        /// </summary>
        protected override void InitializeFirstInterval()
        {
            // The dates below are the user's local days, not those of the UTC start.
            CurrentStartDateTime = RemoveUtcOffset(CurrentStartDateTime);
            // The range's start day counts as the first interval when it is a selected weekday.
            var firstIntervalStart = IsDayValid(CurrentStartDateTime)
                ? CurrentStartDateTime
                : GetNextSelectedWeekDay(CurrentStartDateTime);
            firstIntervalStart = AdjustDateToMidnight(firstIntervalStart);
            ComputeIntervalTime(firstIntervalStart);
        }

        #region Private Methods

        /// <summary>
        /// Gets the first day of week.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns></returns>
        private static DateTime GetFirstDayOfWeek(DateTime date)
        {
            // Moves back to Sunday, because DayOfWeek counts from Sunday = 0.
            return date.AddDays(-(int)date.DayOfWeek);
        }

        /// <summary>
        /// Gets the week day of week.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <param name="day">The day.</param>
        /// <returns></returns>
        private static DateTime GetWeekDayOfWeek(DateTime date, WeekDays day)
        {
            return GetFirstDayOfWeek(date).AddDays((int)day);
        }

        /// <summary>
        /// Gets the next selected week day.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns></returns>
        private DateTime GetNextSelectedWeekDay(DateTime date)
        {
            // With nothing selected, MaxValue pushes the start past any range end, so the
            // calculation loop ends; the scan below would otherwise loop forever.
            if (m_selectedDays.Length == 0)
            {
                return DateTime.MaxValue;
            }

            var nextDate = date;
            do
            {
                nextDate = nextDate.AddDays(1);
            } while (!IsDayValid(nextDate));

            return nextDate;
        }

        /// <summary>
        /// Determines whether [is day valid] [the specified day].
        /// </summary>
        /// <param name="day">The day.</param>
        /// <returns>True if the day is valid</returns>
        private bool IsDayValid(DateTime day)
        {
            return m_selectedDays.Contains((int)day.DayOfWeek);
        }
        #endregion
    }
}
