namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Data;
    using Lantedor.Synergis.Common.Interfaces.Services;

    /// <summary>
    /// Converts an entity time to a local string using a ITimeZoneService and an Entity GUID.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [ValueConversion(typeof(DateTime), typeof(string))]
    public class UtcTimeToLocalStringConverter : UtcToLocalTimeConverterBase
    {
        /// <summary>
        /// Converts a DateTime to a local time based on a specified Entity (when self.EntityGuid is set)
        /// </summary>
        /// <param name="value">The value to convert, must be of type <see cref="DateTime"/></param>
        /// <param name="targetType">This parameter is not used</param>
        /// <param name="parameter">The type of time this entity represents e.g. Attendance Window, Last Time, 1st Time, Expiration, etc</param>
        /// <param name="culture">This parameter is not used</param>
        /// <returns>A string representing the entity local time for display, null if target type is not DateTime</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null, non-DateTime and invalid times all give an empty string.
            string returnvalue = string.Empty;
            DateTimeType dtt = DateTimeType.None;

            if (value != null && value is DateTime)
            {
                DateTime time = (DateTime)value;

                if (time.IsValid())
                {
                    // The default ToString text is the fallback when there is no service or the
                    // time zone is not found.
                    returnvalue = time.ToString();

                    // A parameter that is not a DateTimeType is ignored, and DateTimeType.None is
                    // used.
                    if (parameter != null && parameter is DateTimeType)
                    {
                        dtt = (DateTimeType)parameter;
                    }

                    if (this.TimeZoneService != null)
                    {
                        // A missing time zone keeps the unconverted text instead of failing the
                        // binding.
                        try
                        {
                            if (this.EntityGuid == Guid.Empty)
                            {
                                returnvalue = this.TimeZoneService.ConvertDateTimeToLocalString((DateTime)value, this.TimeZoneService.TimeZone, dtt);
                            }
                            else
                            {
                                returnvalue = this.TimeZoneService.ConvertDateTimeToLocalString((DateTime)value, this.EntityGuid, dtt);
                            }
                        }
                        catch (TimeZoneNotFoundException)
                        {
                        }
                    }
                }
            }

            return returnvalue;
        }

        /// <summary>
        /// Not implemented, here to satisfy the interface criteria
        /// </summary>
        /// <param name="value"> This parameter is not used</param>
        /// <param name="targetType">This parameter is not used</param>
        /// <param name="parameter">This parameter is not used</param>
        /// <param name="culture">This parameter is not used</param>
        /// <returns>Nothing</returns>
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
