/*
 * Supplies the offset and day-filter settings for a DateTimeFilter, each defaulting to a static
 * DateTimeFilter default with future dates off. The sealed subclass changes only
 * IsFutureDateSupported, setting it to true.
 */
using System;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    public abstract class DateTimeFilterConfig
    {
        public virtual TimeSpan InitialOffset
        {
            get => DateTimeFilter.DefaultInitialOffset;
        }

        public virtual bool IsDayFilter
        {
            get => DateTimeFilter.DefaultIsDayFilter;
        }

        public virtual TimeSpan MaximumOffset
        {
            get => DateTimeFilter.DefaultMaximumOffset;
        }

        public virtual TimeSpan MinimumOffset
        {
            get => DateTimeFilter.DefaultMinimumOffset;
        }

        /// <summary>
        /// False unless overridden, as in DateTimeFilterWithFutureSupportConfig.
        /// </summary>
        public virtual bool IsFutureDateSupported
        {
            get => false;
        }
    }

    public sealed class DateTimeFilterWithFutureSupportConfig : DateTimeFilterConfig
    {
        public override bool IsFutureDateSupported
        {
            get => true;
        }
    }
}
