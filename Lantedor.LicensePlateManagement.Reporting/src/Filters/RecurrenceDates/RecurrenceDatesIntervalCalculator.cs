namespace Lantedor.Synergis.Reporting.AutoVu.Filters.RecurrenceDates
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Lantedor;
    using Lantedor.Platform.Common.DateAndTime;
    using Lantedor.Sentinel.Common.Config;
    using Lantedor.Sentinel.Windows.Data.DataRanges;

    /// <summary>
    /// Base class for recurrence pattern interval calculations.
    /// </summary>
    public abstract class RecurrenceDatesIntervalCalculator
    {
        #region Implementation Fields
        /// <summary>Current end date time of the interval.</summary>
        private protected DateTime CurrentEndDateTime;

        /// <summary>Current start date time of the interval.</summary>
        private protected DateTime CurrentStartDateTime;

        /// <summary>Maximum end date time of an interval.</summary>
        private DateTime m_maximumEndDateTime;

        /// <summary>Minimum start date time of an interval.</summary>
        private DateTime m_minimumStartDateTime;

        /// <summary>The user timezone info.</summary>
        private TimeZoneInfo m_userSpecificTimeZoneInfo;
        #endregion Implementation Fields

        #region Private Methods

        #region Delegates

        /// <summary>
        /// Advanced to the next interval.
        /// </summary>
        protected abstract void AdvanceToNextInterval();

        /// <summary>
        /// Initializes the first interval.
        /// </summary>
        protected abstract void InitializeFirstInterval();
        #endregion Delegates

        /// <summary>
        /// Computes the recurrence dates within a specified time range.
        /// </summary>
        /// <param name="dateTimeRange">The <see cref="DataRange&lt;DateTime&gt;"/>.</param>
        /// <returns>The recurrence dates within the specified date range.</returns>
        public virtual ICollection<DateTimeRange> ComputeRecurrenceDates(DataRange<DateTime> dateTimeRange)
        {
            var datesList = new List<DateTimeRange>();
            // An inverted range yields an empty list without touching the calculator state.
            if (dateTimeRange.UpperBound < dateTimeRange.LowerBound)
            {
                return datesList;
            }

            // The bounds are stored first because InitializeFirstInterval and the adjust methods
            // clamp against them.
            m_minimumStartDateTime = CurrentStartDateTime = dateTimeRange.LowerBound;
            m_maximumEndDateTime = dateTimeRange.UpperBound;

            InitializeFirstInterval();

            // Each subclass's AdvanceToNextInterval must move CurrentStartDateTime forward or set
            // it to MaxValue, otherwise this loop never ends.
            while (CurrentStartDateTime <= m_maximumEndDateTime)
            {
                // Empty or reversed intervals, such as TimeTo at or before TimeFrom that stays
                // unfixed, are skipped but still advanced past.
                if (CurrentStartDateTime < CurrentEndDateTime)
                {
                    var newDateTimeRange = new DateTimeRange(CurrentStartDateTime, CurrentEndDateTime);
                    datesList.Add(newDateTimeRange);
                }

                AdvanceToNextInterval();
            }
            
            return datesList;
        }

        /// <summary>
        /// Gets the ordinal week day of month.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <param name="weekDay">The week day.</param>
        /// <param name="ord">The ord.</param>
        /// <returns></returns>
        protected static DateTime GetOrdinalWeekDayOfMonth(DateTime date, WeekDays weekDay, DayOrdinal ord)
        {
            var specificWeekDayInMonth = Enumerable.Range(1, DateTime.DaysInMonth(date.Year, date.Month))
                .Select(day => new DateTime(date.Year, date.Month, day))
                .Where(day => day.DayOfWeek == (DayOfWeek)weekDay)
                .ToList();

            // Ordinals count from 1 and Last takes the final match; a fifth occurrence in a month
            // with only four throws from ElementAt.
            var offsetOrdinalInParameter = ord == DayOrdinal.Last ? specificWeekDayInMonth.Count - 1 : (int)ord - 1;

            return specificWeekDayInMonth.ElementAt(offsetOrdinalInParameter);
        }
        #endregion

        #region IntervalComputations
        /// <summary>Adjusts the date to midnight.</summary>
        /// <param name="dateTime">The date time.</param>
        /// <returns>Returns the Adjusted date.</returns>
        protected DateTime AdjustDateToMidnight(DateTime dateTime)
        {
            // Midnight of the date, minus the standard offset. With an offset of -5h, the 10th at
            // 00:00 becomes the 10th at 05:00. The daylight saving shift is applied afterwards by
            // the start and end adjustments.
            var newDate = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day) - UserSpecificTimeZone.BaseUtcOffset;

            return newDate;
        }

        /// <summary>Tells whether the day of the month comes in one of the years reached from the year by steps of yearStep.</summary>
        protected static bool DayOccursInYears(int year, int month, int day, int yearStep)
        {
            // The Gregorian calendar repeats every 400 years.
            for (var i = 0; i < 400; i++)
            {
                var y = year + i * yearStep;
                if (y < DateTime.MinValue.Year || y > DateTime.MaxValue.Year)
                {
                    return false;
                }

                if (day <= DateTime.DaysInMonth(y, month))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>Removes the utc offset before starting calculation.</summary>
        /// <param name="dateTime">Date time where the utc offset and daylight saving time need to be removed.</param>
        protected DateTime RemoveUtcOffset(DateTime dateTime)
        {
            var daylightSaving = UserSpecificTimeZone.SupportsDaylightSavingTime &&
                UserSpecificTimeZone.IsDaylightSavingTime(dateTime)
                ? -1
                : 0;
            var daylightShiftSpan = new TimeSpan(daylightSaving, 0, 0);

            // A DST instant gets one more hour added, since daylightShiftSpan is -1h.
            return dateTime + UserSpecificTimeZone.BaseUtcOffset - daylightShiftSpan;
        }

        /// <summary>
        /// Computes the interval time.
        /// </summary>
        /// <param name="date">The date.</param>
        protected void ComputeIntervalTime(DateTime date)
        {
            CurrentStartDateTime = AdjustToStartTime(date);
            CurrentEndDateTime = AdjustToEndTime(date);
        }

        /// <summary>Adjusts to the end time.</summary>
        /// <param name="dateTime">The date time.</param>
        /// <returns>Returns the adjusted date.</returns>
        private DateTime AdjustToEndTime(DateTime dateTime)
        {
            // DST is checked on the incoming date, and during DST an hour is taken off so the
            // local wall time stays the same.
            var daylightSaving = UserSpecificTimeZone.SupportsDaylightSavingTime && UserSpecificTimeZone.IsDaylightSavingTime(dateTime) ? new TimeSpan(-1, 0, 0) : new TimeSpan(0, 0, 0);
            try
            {
                var newDate = dateTime;
                if (IsSpecificTime)
                {
                    // TimeTo is placed on the same calendar day and converted with the standard
                    // offset, and another hour is removed when that instant falls in DST.
                    var localDate = dateTime + UserSpecificTimeZone.BaseUtcOffset;
                    newDate = new DateTime(localDate.Year, localDate.Month, localDate.Day, TimeTo.Hour, TimeTo.Minute, TimeTo.Second, DateTimeKind.Utc) - UserSpecificTimeZone.BaseUtcOffset;
                    if (UserSpecificTimeZone.SupportsDaylightSavingTime && UserSpecificTimeZone.IsDaylightSavingTime(newDate))
                    {
                        newDate = newDate + new TimeSpan(-1, 0, 0);
                    }
                }
                else
                {
                    newDate = newDate + daylightSaving;
                }

                // Check for crossing the day boundary for any reason
                if (newDate <= CurrentStartDateTime)
                {
                    newDate = newDate.AddDays(1);
                }

                // Whole-day intervals are cut at the range end; specific-time intervals are not.
                if (!IsSpecificTime && newDate > m_maximumEndDateTime)
                {
                    return m_maximumEndDateTime;
                }

                return newDate;
            }
            catch (ArgumentOutOfRangeException)
            {
                // Out-of-range dates near DateTime limits become MaxValue, which stops the loop in
                // ComputeRecurrenceDates.
                return DateTime.MaxValue;
            }
        }

        /// <summary>Adjusts to the start time.</summary>
        /// <param name="dateTime">The date time.</param>
        /// <returns>Returns the adjusted date.</returns>
        private DateTime AdjustToStartTime(DateTime dateTime)
        {
            var daylightSaving = UserSpecificTimeZone.SupportsDaylightSavingTime && UserSpecificTimeZone.IsDaylightSavingTime(dateTime) ? new TimeSpan(-1, 0, 0) : new TimeSpan(0, 0, 0);
            try
            {
                var newDate = dateTime;
                if (IsSpecificTime)
                {
                    var localDate = dateTime + UserSpecificTimeZone.BaseUtcOffset;
                    newDate = new DateTime(localDate.Year, localDate.Month, localDate.Day, TimeFrom.Hour, TimeFrom.Minute, TimeFrom.Second, DateTimeKind.Utc) - UserSpecificTimeZone.BaseUtcOffset;
                    if (UserSpecificTimeZone.SupportsDaylightSavingTime && UserSpecificTimeZone.IsDaylightSavingTime(newDate))
                    {
                        newDate = newDate + new TimeSpan(-1, 0, 0);
                    }
                }
                else
                {
                    newDate = newDate + daylightSaving;
                }

                // Whole-day intervals start no earlier than the range start, so the first day is
                // partial rather than starting at midnight.
                if (!IsSpecificTime && newDate < m_minimumStartDateTime)
                {
                    return m_minimumStartDateTime;
                }

                return newDate;
            }
            catch (ArgumentOutOfRangeException)
            {
                return DateTime.MaxValue;
            }
        }
        #endregion

        #region Properties
        /// <summary>Gets or sets a value indicating whether [is specific time].</summary>
        /// <value><c>true</c> if [is specific time]; otherwise, <c>false</c>.</value>
        public bool IsSpecificTime { get; set; }

        /// <summary>Gets or sets the repeat rate.</summary>
        /// <value>The repeat rate.</value>
        public int RepeatRate { get; set; }

        /// <summary>Gets or sets the time from.</summary>
        /// <value>The time from.</value>
        public DateTime TimeFrom { get; set; }

        /// <summary>Gets or sets the time to.</summary>
        /// <value>The time to.</value>
        public DateTime TimeTo { get; set; }

        /// <summary>Gets or sets the time zone key.</summary>
        /// <value>The time zone key.</value>
        public string TimeZoneKey { get; set; }

        /// <summary>
        ///     Gets the user time zone info.
        /// </summary>
        protected TimeZoneInfo UserSpecificTimeZone
        {
            // Resolved once and cached, so a later change to TimeZoneKey has no effect. An unknown
            // key throws on first use.
            get { return m_userSpecificTimeZoneInfo ?? (m_userSpecificTimeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById(this.TimeZoneKey)); }
        }

        #endregion
    }
}
