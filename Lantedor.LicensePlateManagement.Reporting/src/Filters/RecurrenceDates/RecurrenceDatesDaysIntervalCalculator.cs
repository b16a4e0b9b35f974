namespace Lantedor.Synergis.Reporting.AutoVu.Filters.RecurrenceDates
{
    using System;

    /// <summary>
    /// Calculates the interval dates for a daily recurrence pattern.
    /// </summary>
    public class RecurrenceDatesDaysIntervalCalculator : RecurrenceDatesIntervalCalculator
    {
        /// <summary>Advanced to the next interval</summary>
        protected override void AdvanceToNextInterval()
        {
            // Adds the offset back to get a local date, steps RepeatRate days, then converts back
            // to midnight. This is needed because the start is stored offset-shifted and could
            // otherwise land on the wrong calendar day.
            var lastIntervalStart = AdjustDateToMidnight(RemoveUtcOffset(CurrentStartDateTime).AddDays(RepeatRate));
            ComputeIntervalTime(lastIntervalStart);
        }

        /// <summary>Initializes the first interval.</summary>
        protected override void InitializeFirstInterval()
        {
            var firstIntervalStart = AdjustDateToMidnight(RemoveUtcOffset(CurrentStartDateTime));
            ComputeIntervalTime(firstIntervalStart);
        }
    }
}
