namespace Lantedor.Synergis.Reporting.AutoVu.Filters.RecurrenceDates
{
    using System;
    using Lantedor;
    using Lantedor.Platform.Common.DateAndTime;
    using Lantedor.Platform.Windows.Controls;
    using Lantedor.Sentinel.Common.Config;

    internal class RecurrenceDatesMonthsIntervalCalculator : RecurrenceDatesIntervalCalculator
    {
        #region Properties

        public DayOrdinal OnTheDayOrdinal { get; set; }

        public WeekDays OnTheWeekDay { get; set; }

        public DateTimeRangeType RecurrenceType { get; set; }

        public int OnDayNumber { get; set; }
        #endregion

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
                    // The ordinal weekday is taken in the month RepeatRate months after the
                    // current start, always counted from the start and never from the end.
                    prevIntervalEnd = AdjustDateToMidnight(GetOrdinalWeekDayOfMonth(CurrentStartDateTime.AddMonths(RepeatRate), OnTheWeekDay, OnTheDayOrdinal));
                    break;
                case DateTimeRangeType.Absolute:
                    // Day 31 skips months that lack it; see TryAddMonths.
                    prevIntervalEnd = AdjustDateToMidnight(TryAddMonths(CurrentStartDateTime, RepeatRate));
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
                    firstIntervalStart = AdjustDateToMidnight(CalculateFirstCurrentStartDateRelative());
                    break;
                case DateTimeRangeType.Absolute:
                    var firstStartDate = CalculateFirstCurrentStartDateAbsolute();
                    // A null result (no day, or a day that never occurs) becomes MaxValue so no
                    // interval is produced.
                    firstIntervalStart = AdjustDateToMidnight(firstStartDate ?? DateTime.MaxValue);
                    break;                    
            }

            ComputeIntervalTime(firstIntervalStart);
        }

        /// <summary>
        /// Try to add the specified number of months to the specified date.
        /// If the resulting month doesn't contain the original day, the months are added again
        /// until a month containing that day is reached.
        /// Ex: If we add 1 month to 2021-01-31, it would return 2021-03-31.
        /// </summary>
        private static DateTime TryAddMonths(DateTime date, int months)
        {
            var newValue = date;
            do
            {
                //Increment of the specified number of months
                newValue = newValue.AddMonths(months);
                try
                {
                    //reconstruct the date with the original date.
                    newValue = new DateTime(newValue.Year, newValue.Month, date.Day);
                }
                catch (ArgumentOutOfRangeException)
                {
                    //Need to increment by the specified number of (month+1)
                    continue;
                }
            }
            // Verify if day modified, means the date doesn't exist (Ex. 31/09) and we need to increment by month +1
            while (newValue.Day != date.Day);

            return newValue;
        }
        
        #region Private Methods

        private DateTime? CalculateFirstCurrentStartDateAbsolute()
        {
            if (OnDayNumber == 0)
            {
                return null;
            }

            //Check if date exist never occur (31 feb / 31 sep)
            if(RepeatRate % 12 == 0 && !DayOccursInYears(this.CurrentStartDateTime.Year, this.CurrentStartDateTime.Month, OnDayNumber, RepeatRate / 12))
            {
                return default;
            }

            var firstStartDate = this.CurrentStartDateTime;
            // The day has already passed in the start month, so the search starts RepeatRate
            // months later.
            if (OnDayNumber < this.CurrentStartDateTime.Day)
            {
                firstStartDate = firstStartDate.AddMonths(RepeatRate);
            }
            
            do
            {
                //use try catch to ensure that the wanted date exist, otherwise move to next month.
                try
                {
                    firstStartDate = new DateTime(firstStartDate.Year, firstStartDate.Month, OnDayNumber);
                }
                catch (ArgumentOutOfRangeException)
                {
                    // The day does not exist in this month. The loop keeps adding RepeatRate
                    // months until one has it, so with 31 and rate 1 starting in September it
                    // moves to October.
                    firstStartDate = firstStartDate.AddMonths(RepeatRate);
                }
            }
            // Verify if day modified, means the date doesn't exist and we need to increment the month (Ex. 31/09 we need to increment the dat
            // to 31/10 because date doesn't exist in sept).
            while (firstStartDate.Day != OnDayNumber);

            return firstStartDate;
        }

        private DateTime CalculateFirstCurrentStartDateRelative()
        {
            var firstIntervalStart = GetOrdinalWeekDayOfMonth(CurrentStartDateTime, OnTheWeekDay, OnTheDayOrdinal);

            // The occurrence in the start month is already past, so the month RepeatRate months on
            // is used.
            if (DateTime.Compare(firstIntervalStart, CurrentStartDateTime) < 0)
            {
                firstIntervalStart = CurrentStartDateTime.AddMonths(this.RepeatRate);
            }

            return GetOrdinalWeekDayOfMonth(firstIntervalStart, OnTheWeekDay, OnTheDayOrdinal);
        }
        #endregion

    }
}
