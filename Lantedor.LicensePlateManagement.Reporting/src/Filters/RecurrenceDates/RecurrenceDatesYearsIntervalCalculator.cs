namespace Lantedor.Synergis.Reporting.AutoVu.Filters.RecurrenceDates
{
    using System;
    using Lantedor;
    using Lantedor.Platform.Common.DateAndTime;
    using Lantedor.Platform.Windows.Controls;
    using Lantedor.Sentinel.Common.Config;

    internal class RecurrenceDatesYearsIntervalCalculator : RecurrenceDatesIntervalCalculator
    {
        public Month OfMonth { get; set; }

        public DayOrdinal OnTheDayOrdinal { get; set; }

        public WeekDays OnTheWeekDay { get; set; }

        public DateTimeRangeType RecurrenceType { get; set; }

        public int OnDayNumber { get; set; }

        /// <summary>
        /// Advanced to the next interval.
        /// </summary>
        protected override void AdvanceToNextInterval()
        {
            // The dates below are the user's local days, not those of the UTC start.
            CurrentStartDateTime = RemoveUtcOffset(CurrentStartDateTime);
            var prevIntervalEnd = CurrentEndDateTime;
            switch (RecurrenceType)
            {
                case DateTimeRangeType.Relative:
                    // The step starts from the first of the month; an overflow gives
                    // MaxValue, which ends the loop.
                    var lastIntervalStart = TryAddYears(new DateTime(CurrentStartDateTime.Year, CurrentStartDateTime.Month, 1), RepeatRate) ?? DateTime.MaxValue;
                    prevIntervalEnd = AdjustDateToMidnight(GetOrdinalWeekDayOfMonth(lastIntervalStart, OnTheWeekDay, OnTheDayOrdinal));
                    break;
                case DateTimeRangeType.Absolute:
                    var lastDateInterval = TryAddYears(CurrentStartDateTime, RepeatRate) ?? DateTime.MaxValue;
                    prevIntervalEnd = AdjustDateToMidnight(lastDateInterval);
                    break;
            }

            ComputeIntervalTime(prevIntervalEnd);
        }

        /// <summary>
        /// Initialize the first interval.
        /// </summary>
        protected override void InitializeFirstInterval()
        {
            // The dates below are the user's local days, not those of the UTC start.
            CurrentStartDateTime = RemoveUtcOffset(CurrentStartDateTime);
            var firstIntervalStart = CurrentEndDateTime;
            switch (RecurrenceType)
            {
                case DateTimeRangeType.Relative:
                    var firstStartDateRelative = CalculateFirstCurrentStartDateRelative();
                    firstIntervalStart = AdjustDateToMidnight(firstStartDateRelative ?? DateTime.MaxValue);
                    break;
                case DateTimeRangeType.Absolute:
                    var firstStartDate = CalculateFirstCurrentStartDateAbsolute();
                    firstIntervalStart = AdjustDateToMidnight(firstStartDate ?? DateTime.MaxValue);
                    break;
            }
            
            ComputeIntervalTime(firstIntervalStart);
        }

        /// <summary>
        /// Try to add the specified number of years to the specified date.
        /// For a date in February, the years are added again until a year containing the original day is reached.
        /// Ex: If we add 1 year to 2020-02-29, it would return 2024-02-29.
        /// Returns null if the resulting date is out of range.
        /// </summary>
        private static DateTime? TryAddYears(DateTime date, int years)
        {
            // Only February can lose a day when years are added, since Feb 29 exists only in leap
            // years.
            if (date.Month == (int) Month.February)
            {
                var newValue = date;
                do
                {
                    //Increment of the specified number of years
                    newValue = newValue.AddYears(years);
                    try
                    {
                        //reconstruct the date with the original day.
                        newValue = new DateTime(newValue.Year, newValue.Month, date.Day);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        //Need to increment by the specified number of (years+1)
                        continue;
                    }
                }
                // Verify if day modified, means the date doesn't exist (Ex. 29 Feb/2001) and we need to increment by years +1
                while (newValue.Day != date.Day);
                
                return newValue;
            }

            try
            {
                return date.AddYears(years);
            }
            catch (ArgumentOutOfRangeException)
            {
                return default(DateTime?);
            }
        }

        #region Private Methods

        /// <summary>
        /// Calculates The First start time for the Absolute repeat mode.
        /// </summary>
        /// <returns>First start time the Absolute repeat mode.</returns>
        private DateTime? CalculateFirstCurrentStartDateAbsolute()
        {
            if (OnDayNumber == 0)
            {
                return null;
            }

            //Check if date exist never occur (31 feb / 31 sep)
            if (OfMonth != Month.February && OnDayNumber > DateTime.DaysInMonth(this.CurrentStartDateTime.Year, (int)OfMonth))
            {
                return default;
            }

            var firstStartDate = default(DateTime);
            if (OfMonth == Month.February)
            {
                if (OnDayNumber > 29)
                {
                    return default(DateTime?);
                }

                // When the start year and the rate never reach a leap year, no candidate
                // is a leap year; without this check the search below would never end.
                if (OnDayNumber == 29 && !DayOccursInYears(CurrentStartDateTime.Year, (int)Month.February, OnDayNumber, RepeatRate))
                {
                    return default(DateTime?);
                }

                //Find next leap year from the current start date
                var year = CurrentStartDateTime.Year;
                // Steps by RepeatRate until reaching a leap year, which the check above makes sure
                // comes.
                while(OnDayNumber == 29 && !DateTime.IsLeapYear(year))
                {
                    year = year + RepeatRate;
                }

                firstStartDate = new DateTime(year, (int)OfMonth, OnDayNumber);
            }
            else
            {
                firstStartDate = new DateTime(
                    CurrentStartDateTime.Year,
                    (int)OfMonth,
                    OnDayNumber);
            }

            // A date earlier than the range start is pushed RepeatRate years forward.
            return DateTime.Compare(firstStartDate, CurrentStartDateTime) < 0 ?
                TryAddYears(firstStartDate, RepeatRate) :
                firstStartDate;
        }

        /// <summary>
        /// Calculates The First start time for the Relative repeat mode.
        /// </summary>
        /// <returns></returns>
        private DateTime? CalculateFirstCurrentStartDateRelative()
        {
            DateTime? firstIntervalStart = GetOrdinalWeekDayOfMonth(
                new DateTime(
                    CurrentStartDateTime.Year,
                    (int)OfMonth,
                    1),
                OnTheWeekDay,
                OnTheDayOrdinal);

            // If this year's occurrence has passed, the same month RepeatRate years later is used,
            // and the ordinal weekday is recomputed there.
            if (DateTime.Compare(firstIntervalStart.Value, CurrentStartDateTime) < 0)
            {
                firstIntervalStart = TryAddYears(new DateTime(firstIntervalStart.Value.Year, firstIntervalStart.Value.Month, 1), RepeatRate);
            }

            return firstIntervalStart.HasValue
                ? GetOrdinalWeekDayOfMonth(firstIntervalStart.Value, OnTheWeekDay, this.OnTheDayOrdinal)
                : firstIntervalStart;
        }

        #endregion


    }
}
