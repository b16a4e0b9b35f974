namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Lantedor.Synergis.Common.Interfaces.Services;

    /// <summary>
    /// Base Utc to local time converter
    /// </summary>
    public abstract class UtcToLocalTimeConverterBase : IValueConverter
    {
        /// <summary>
        /// Gets or sets the entity to reference for entity-related time formats
        /// </summary>
        public Guid EntityGuid { get; set; }

        /// <summary>
        /// Gets or sets the time zone service that will be used to do the Utc to Local time conversion
        /// </summary>
        /// <remarks>
        /// This value will take priority over the TimeZoneInfo
        /// </remarks>
        public ITimeZoneService TimeZoneService { get; set; }

        /// <summary>
        /// Gets or sets specific time zone that will be used when and if the TimeZoneService is null
        /// </summary>
        /// <remarks>
        /// This value has lower priority than the TimeZoneService and will only be used when the TimeZoneService is null
        /// </remarks>
        public System.TimeZoneInfo TimeZoneInfo { get; set; }

        /// <summary>
        /// Initializes the time zone service
        /// </summary>
        /// <param name="timeZoneService">Time zone service to use for conversion</param>
        /// <remarks>
        /// The service gets set during DataProvider's onload and as such will only be available from the
        /// view model
        /// </remarks>
        public void Initialize(ITimeZoneService timeZoneService)
        {
            // Only the service is replaced; EntityGuid and TimeZoneInfo are left untouched.
            // EntityGuid left at Guid.Empty makes derived converters use the service's own zone
            // instead of an entity's.
            this.TimeZoneService = timeZoneService;
        }

        /// <summary>
        /// Converts a UTC time to local time
        /// </summary>
        /// <param name="value">The UTC time to convert</param>
        /// <param name="targetType">The type that the value will be converted to</param>
        /// <param name="parameter">The optional parameter used to convert the value</param>
        /// <param name="culture">The culture that the value should be converted to</param>
        /// <returns>A converted UTC time</returns>
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        /// <summary>
        /// Converts a local time back to UTC
        /// </summary>
        /// <param name="value">The local time to convert</param>
        /// <param name="targetType">The type that the value will be converted to</param>
        /// <param name="parameter">The optional parameter used to convert the value</param>
        /// <param name="culture">The culture that the value should be converted to</param>
        /// <returns>A converted UTC time</returns>
        public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
