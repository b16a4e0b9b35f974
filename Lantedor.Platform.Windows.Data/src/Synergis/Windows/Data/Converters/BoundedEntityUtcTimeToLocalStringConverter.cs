namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Reflection;
    using Lantedor.Sentinel.Resources;

    /// <summary>
    /// Converts an entity time to a local string using a ITimeZoneService and an Entity GUID.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class BoundedEntityUtcTimeToLocalStringConverter : EntityUtcTimeToLocalStringConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedEntityUtcTimeToLocalStringConverter"/> class.
        /// </summary>
        public BoundedEntityUtcTimeToLocalStringConverter()
        {
            // The default bounds are the DateTime extremes, so MinValue and MaxValue show the
            // bound text instead of a converted time.
            this.LowerBound = DateTime.MinValue;
            this.UpperBound = DateTime.MaxValue;
            // Both bound texts start as the same localized "never" string.
            this.UpperBoundText = this.LowerBoundText = TLanguage.GetString(StringId.ReportNever);
        }

        /// <summary>
        /// Gets or sets the upper and lower bound value, if the source value passed in equals one
        /// of bound values, then the converter returns the corresponding bound type instead.
        /// </summary>
        public DateTime LowerBound { get; set; }

        /// <summary>
        /// Gets or sets the upper and lower bound value, if the source value passed in equals one
        /// of bound values, then the converter returns the corresponding bound type instead.
        /// </summary>
        public DateTime UpperBound { get; set; }

        /// <summary>
        /// Gets or sets the string to return when the date is equal to the
        /// corresponding lower bound type.
        /// </summary>
        public string LowerBoundText { get; set; }

        /// <summary>
        /// Gets or sets the string to return when the date is equal to the
        /// corresponding upper bound type.
        /// </summary>
        public string UpperBoundText { get; set; }

        /// <summary>
        /// A protected method that is added to allow derived classes to overload the returned time-zone converted string
        /// </summary>
        /// <param name="entityGuid">The entity guid that the utc time is associated with</param>
        /// <param name="utcTime">the utc time to convert to a string</param>
        /// <param name="targetType">the target type defined in the XAML convert statement</param>
        /// <param name="parameter">the parameter from the XAML binding statement</param>
        /// <param name="culture">the culture (typically left null)</param>
        /// <returns>A string (typically) of the converted local time using the specified entity guid</returns>
        protected override string ConvertToLocalTime(Guid entityGuid, DateTime utcTime, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string convertedDateTime;
            // The checks are inclusive and use the raw UTC value. A time at or before LowerBound,
            // or at or after UpperBound, shows the bound text without any time zone conversion.
            // The lower check runs first, so LowerBoundText wins if the bounds overlap.
            if (utcTime <= this.LowerBound)
            {
                convertedDateTime = this.LowerBoundText;
            }
            else if (utcTime >= this.UpperBound)
            {
                convertedDateTime = this.UpperBoundText;
            }
            else
            {
                convertedDateTime = base.ConvertToLocalTime(entityGuid, utcTime, targetType, parameter, culture);
            }

            return convertedDateTime;
        }
    }
}
