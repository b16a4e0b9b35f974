namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Lantedor.Sentinel.Resources;

    /// <summary>
    /// Converts a RelativeTimeUnit to its localized friendly form.
    /// </summary>
    [ValueConversion(typeof(RelativeTimeUnit), typeof(String))]
    public sealed class RelativeTimeUnitToStringConverter : IValueConverter
    {
        #region Static methods

        /// <summary>
        /// Returns the localized string representation of a RelativeTimeUnit.
        /// </summary>
        /// <param name="timeUnit">The time unit to convert.</param>
        /// <returns>The localized string representation of the specified RelativeTimeUnit.</returns>
        public static string Convert(RelativeTimeUnit timeUnit)
        {
            // This overload can be used outside bindings. Units outside the listed cases give an
            // empty string instead of throwing.
            switch (timeUnit)
            {
                case RelativeTimeUnit.None: return TLanguage.GetString(StringId.RelativeTimeNone);
                case RelativeTimeUnit.Week: return TLanguage.GetString(StringId.RelativeTimeWeek);
                case RelativeTimeUnit.Day: return TLanguage.GetString(StringId.RelativeTimeDay);
                case RelativeTimeUnit.Hour: return TLanguage.GetString(StringId.RelativeTimeHour);
                case RelativeTimeUnit.Minute: return TLanguage.GetString(StringId.RelativeTimeMinute);
                case RelativeTimeUnit.Second: return TLanguage.GetString(StringId.RelativeTimeSecond);
                case RelativeTimeUnit.Millisecond: return TLanguage.GetString(StringId.RelativeTimeMillisecond);

                default: return string.Empty;
            }
        }

        /// <summary>
        /// Returns the localized string of a platform relative time unit, through the matching unit of this converter.
        /// Months and years have no such unit and give an empty string.
        /// </summary>
        public static string Convert(Lantedor.Platform.RelativeTimeUnit timeUnit)
        {
            switch (timeUnit)
            {
                case Lantedor.Platform.RelativeTimeUnit.Weeks: return Convert(RelativeTimeUnit.Week);
                case Lantedor.Platform.RelativeTimeUnit.Days: return Convert(RelativeTimeUnit.Day);
                case Lantedor.Platform.RelativeTimeUnit.Hours: return Convert(RelativeTimeUnit.Hour);
                case Lantedor.Platform.RelativeTimeUnit.Minutes: return Convert(RelativeTimeUnit.Minute);
                case Lantedor.Platform.RelativeTimeUnit.Seconds: return Convert(RelativeTimeUnit.Second);
                default: return string.Empty;
            }
        }

        #endregion

        #region IValueConverter Members

        /// <summary>
        /// Returns the localized string representation of a RelativeTimeUnit.
        /// </summary>
        /// <param name="value">Must be a RelativeTimeUnit.</param>
        /// <param name="targetType">Ignored.</param>
        /// <param name="parameter">Ignored.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns>The localized string representation of the specified value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null yields an empty string, so an unset binding shows no text.
            if (value == null)
            {
                return string.Empty;
            }

            if (!(value is RelativeTimeUnit))
            {
                // Any other non-null type throws, which makes a wrongly typed binding fail instead
                // of showing blank text.
                throw new ArgumentException("The expected value is a RelativeTimeUnit", "value");
            }

            // The cast selects the static overload, so this is not a recursive call.
            return Convert((RelativeTimeUnit)value);
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="value">Ignored. </param>
        /// <param name="targetType">Ignored. </param>
        /// <param name="parameter">Ignored. </param>
        /// <param name="culture">Ignored. </param>
        /// <returns>Ignored.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back always throws, so this is for one-way bindings only.
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
