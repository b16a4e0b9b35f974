namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using Lantedor.Synergis.Common.Interfaces.Services;
    using Lantedor.Windows.Data.Converters;

    /// <summary>
    /// Converts an entity time to a local string using a ITimeZoneService and an Entity GUID.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public class EntityUtcTimeToLocalStringConverter : OneWayMultiValueConverter
    {
        /// <summary>
        /// The UtcTimeToLocalStringConverter to use in this multiconverter
        /// </summary>
        private readonly UtcTimeToLocalStringConverter m_converter = new UtcTimeToLocalStringConverter();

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
            // The inner converter holds the service. Without this call it returns the plain
            // unconverted ToString text.
            this.m_converter.TimeZoneService = timeZoneService;
        }

        /// <summary>
        /// Converts a DateTime to a local time based on a specified Entity given as a multivalue with index[0] being the EntityGuid and [1] being the DateTime to convert
        /// </summary>
        /// <param name="values">The value to convert, must be of type <see cref="System.DateTime"/> and  <see cref=" System.Guid"/></param>
        /// <param name="targetType">This parameter is not used</param>
        /// <param name="parameter">The type of time this entity represents e.g. Attendance Window, Last Time, 1st Time, Expiration, etc</param>
        /// <param name="culture">This parameter is not used</param>
        /// <returns>A string representing the entity local time for display, null if target type is not DateTime</returns>
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string returnvalue = string.Empty;

            // Exactly two values are expected: the Guid first, then the DateTime. Any other shape,
            // including unset values while bindings are still resolving, yields an empty string.
            if (values != null && values.Length == 2 && values[0] is Guid && values[1] is DateTime)
            {
                returnvalue = this.ConvertToLocalTime((Guid)values[0], (DateTime)values[1], targetType, parameter, culture);
            }

            return returnvalue;
        }

        /// <summary>
        /// A protected method to allow derived classes to overload the converted local time
        /// </summary>
        /// <param name="entityGuid">The entity guid that the utc time is associated with</param>
        /// <param name="utcTime">the utc time to convert to a string</param>
        /// <param name="targetType">the target type defined in the XAML convert statement</param>
        /// <param name="parameter">the parameter from the XAML binding statement</param>
        /// <param name="culture">the culture (typically left null)</param>
        /// <returns>A string (typically) of the converted local time using the specified entity guid</returns>
        protected virtual string ConvertToLocalTime(Guid entityGuid, DateTime utcTime, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One inner converter serves every binding that uses this instance, so its EntityGuid
            // is set right before each conversion.
            this.m_converter.EntityGuid = entityGuid;
            return this.m_converter.Convert(utcTime, targetType, parameter, culture) as string;
        }
    }
}
