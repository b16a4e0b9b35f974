using System;
using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Data
{
    /// <summary>
    /// Helper class around the set of known TimeRange.
    /// </summary>
    public sealed class PredefinedTimeRange
    {
        #region Properties
        /// <summary>
        /// Gets the value to display in the user interface.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Gets the value to use in the datastore.
        /// </summary>
        public TimeSpan Span { get; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="PredefinedTimeRange"/> class.
        /// </summary>
        /// <param name="text">The <see cref="Text"/>.</param>
        /// <param name="span">The <see cref="Span"/>.</param>
        public PredefinedTimeRange(string text, TimeSpan span)
        {
            // Used for entries whose text is not a count plus a unit, such as Infinite.
            Text = text;
            Span = span;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="PredefinedTimeRange"/> class.
        /// </summary>
        /// <param name="unit">The unit.</param>
        /// <param name="resourceId">The value resource id.</param>
        /// <param name="span">The <see cref="Span"/>.</param>
        public PredefinedTimeRange(int unit, int resourceId, TimeSpan span)
        {
            // Example: unit 2 with the hour resource gives "2 " followed by the localized word;
            // the text is built once, in the current language at the time of creation.
            Text = $"{unit} {Sentinel.Resources.TLanguage.GetString(resourceId)}";
            Span = span;
        }
        #endregion

        /// <summary>
        /// Lets lists and combo boxes show Text without needing a template.
        /// </summary>
        public override string ToString()
        {
            // Entries keep the order of All: ascending spans with Infinite last, whose
            // TimeSpan.MaxValue will overflow if added to a date.
            return Text;
        }
    }

    /// <summary>
    /// The collection of known PredefinedTimeRange.
    /// </summary>
    public static class PredefinedTimeRanges
    {
        #region Resource ids
        /// <summary>
        /// The resource id of the hour unit.
        /// </summary>
        private const int HourResourceId = 4474;
        /// <summary>
        /// The resource id of the day unit.
        /// </summary>
        private const int DayResourceId = 4473;
        #endregion

        #region Public predefined values
        /// <summary>
        /// Duration of 1 hour.
        /// </summary>
        public static readonly PredefinedTimeRange OneHour = new PredefinedTimeRange(1, HourResourceId, TimeSpan.FromHours(1));
        /// <summary>
        /// Duration of 2 hours.
        /// </summary>
        public static readonly PredefinedTimeRange TwoHours = new PredefinedTimeRange(2, HourResourceId, TimeSpan.FromHours(2));
        /// <summary>
        /// Duration of 4 hours.
        /// </summary>
        public static readonly PredefinedTimeRange FourHours = new PredefinedTimeRange(4, HourResourceId, TimeSpan.FromHours(4));
        /// <summary>
        /// Duration of 12 hours.
        /// </summary>
        public static readonly PredefinedTimeRange TwelveHours = new PredefinedTimeRange(12, HourResourceId, TimeSpan.FromHours(12));
        /// <summary>
        /// Duration of 1 day.
        /// </summary>
        public static readonly PredefinedTimeRange OneDay = new PredefinedTimeRange(1, DayResourceId, TimeSpan.FromDays(1));
        /// <summary>
        /// Duration of 2 days.
        /// </summary>
        public static readonly PredefinedTimeRange TwoDay = new PredefinedTimeRange(2, DayResourceId, TimeSpan.FromDays(2));
        /// <summary>
        /// Duration of 1 week.
        /// </summary>
        public static readonly PredefinedTimeRange OneWeek = new PredefinedTimeRange(7, DayResourceId, TimeSpan.FromDays(7));
        /// <summary>
        /// Duration of infinity
        /// </summary>
        public static readonly PredefinedTimeRange Infinite = new PredefinedTimeRange("∞", TimeSpan.MaxValue);


        /// <summary>
        /// Gets the whole list of known values.
        /// </summary>
        public static readonly IList<PredefinedTimeRange> All = new List<PredefinedTimeRange>
        {
            OneHour,
            TwoHours,
            FourHours,
            TwelveHours,
            OneDay,
            TwoDay,
            OneWeek,
            Infinite,
        };
        #endregion
    }
}
