namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Lantedor.Sentinel.Resources;

    /// <summary>
    /// Converter to show the TimeSpan values in a human readable format
    /// </summary>
    /// <remarks>Converts a C#-compatible <see cref="TimeSpan"/> string to language-dependent readable form.</remarks>
    public class TimeSpanToStringConverter : IValueConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeSpanToStringConverter"/> class.
        /// </summary>
        public TimeSpanToStringConverter()
        {
            // By default every unit is shown and zero is formatted like any other duration. XAML
            // can override each of these settings.
            this.IncludeDays = true;
            this.IncludeHours = true;
            this.IncludeMinutes = true;
            this.IncludeSeconds = true;
            this.ReplaceEmptyTimeSpan = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not days should be included in the conversion.
        /// </summary>
        /// <value>
        /// True if the days are to be included in the conversion, false otherwise.
        /// </value>
        public bool IncludeDays { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not hours will be converted with the conversion.
        /// </summary>
        /// <value>
        /// True if the hours are to be included in the conversion, false otherwise.
        /// </value>
        public bool IncludeHours { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not minutes should be included in the conversion.
        /// </summary>
        /// <value>
        /// True if the minutes are to be included in the conversion, false otherwise.
        /// </value>
        public bool IncludeMinutes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not seconds should be included in the conversion.
        /// </summary>
        /// <value>
        /// True if the seconds are to be included in the conversion, false otherwise.
        /// </value>
        public bool IncludeSeconds { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether or not TimeSpan set to 0 will be replaced by text.
        /// </summary>
        /// <value>
        /// True if the TimeSpan 0 is replaced by text.
        /// </value>
        public bool ReplaceEmptyTimeSpan { get; set; }

        /// <summary>
        /// Converts a C#-compatible <see cref="TimeSpan"/> string to language-dependent readable form.
        /// </summary>
        /// <param name="value">Value is expected to be C#-compatible <see cref="TimeSpan"/> string (eg. "2.04:35:15") as string.</param>
        /// <param name="targetType">Type of the target is expected to be a string.</param>
        /// <param name="parameter">No parameter is expected.</param>
        /// <param name="culture">Culture of the UI is expected.</param>
        /// <returns>Language-dependent time span value, or string.Empty when value is invalid.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TimeSpan timeSpan;
            // The value is parsed from its string form, so a boxed TimeSpan or a string such as
            // "2.04:35:15" both work. Null or unparsable input fails the parse. It then gives the
            // "any" text when ReplaceEmptyTimeSpan is set, or an empty string otherwise.
            if (TimeSpan.TryParse(value == null ? null : value.ToString(), out timeSpan))
            {
                var isEmptyTime = timeSpan.Equals(TimeSpan.Zero);
                if (this.ReplaceEmptyTimeSpan && isEmptyTime)
                {
                    // With ReplaceEmptyTimeSpan, a zero duration shows the "any" text instead of a
                    // formatted zero.
                    return TLanguage.GetString(StringId.ReportAny);
                }

                // The Include flags are passed straight through, so this class does no unit
                // selection or rounding of its own.
                return TLanguage.FormatTimeSpan(timeSpan, this.IncludeDays, this.IncludeHours, this.IncludeMinutes, this.IncludeSeconds, int.MaxValue, true);
            }

            // ...TimeSpan.Parse failed...
            return this.ReplaceEmptyTimeSpan ? TLanguage.GetString(StringId.ReportAny) : string.Empty;
        }

        /// <summary>
        /// Not implemented method.
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>Nothing.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back always throws, so this is for one-way bindings only.
            throw new NotImplementedException();
        }
    }
}
