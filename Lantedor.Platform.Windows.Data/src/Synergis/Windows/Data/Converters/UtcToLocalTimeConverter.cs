namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Interfaces.Services;

    /// <summary>
    /// Converts an entity time to local time
    /// </summary>
    [ValueConversion(typeof(DateTime), typeof(DateTime))]
    public class UtcToLocalTimeConverter : UtcToLocalTimeConverterBase
    {
        /// <summary>
        /// Converts a DateTime to be in the local time zone specified by the time zone service
        /// </summary>
        /// <param name="value">The value to convert, must be of type <see cref="DateTime"/></param>
        /// <param name="targetType">Expected to be a <see cref="DateTime"/></param>
        /// <param name="parameter">This parameter is not used</param>
        /// <param name="culture">This parameter is not used</param>
        /// <returns>A DateTime that has been converted to local time, null if target type is not DateTime</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or non-DateTime input returns null.
            DateTime? returnvalue = null;

            if (value is DateTime)
            {
                DateTime dt = (DateTime)value;

                // Machine-local time is the starting result. It is kept only when neither a time
                // zone service nor a TimeZoneInfo is set.
                returnvalue = dt.ToLocalTime();

                if (this.TimeZoneService != null)
                {
                    // With no entity, the service's own time zone is used; otherwise the entity's
                    // zone is used.
                    if (this.EntityGuid == Guid.Empty)
                    {
                        returnvalue = this.TimeZoneService.ConvertTimeToLocal(dt, this.TimeZoneService.TimeZone);
                    }
                    else
                    {
                        returnvalue = this.TimeZoneService.ConvertTimeToLocal(dt, this.EntityGuid);
                    }
                }
                else if (this.TimeZoneInfo != null)
                {
                    // TimeZoneInfo is consulted only when the service is null, following the
                    // priority described on the base class.
                    returnvalue = Lantedor.TimeZone.TimeZoneUtil.ToLocalTime(dt, this.TimeZoneInfo);
                }
            }

            return returnvalue;
        }

        /// <summary>
        /// Converts an entity local time back to UTC
        /// </summary>
        /// <param name="value">The value to convert, must be of type <see cref="DateTime"/></param>
        /// <param name="targetType">Expected to be a <see cref="DateTime"/></param>
        /// <param name="parameter">This parameter is not used</param>
        /// <param name="culture">This parameter is not used</param>
        /// <returns>A DateTime that has been converted to Utc, null if target type is not DateTime</returns>
        public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or non-DateTime input returns null.
            DateTime? returnvalue = null;

            if (value is DateTime)
            {
                DateTime dt = (DateTime)value;
                // The machine-zone result stands unless a time zone service or a TimeZoneInfo is set.
                returnvalue = dt.ToUniversalTime();
                if (this.TimeZoneService != null)
                {
                    if (this.EntityGuid == Guid.Empty)
                    {
                        returnvalue = this.TimeZoneService.ConvertTimeToUTC(dt, this.TimeZoneService.TimeZone);
                    }
                    else
                    {
                        returnvalue = this.TimeZoneService.ConvertTimeToUTC(dt, this.EntityGuid);
                    }
                }
                else if (this.TimeZoneInfo != null)
                {
                    returnvalue = Lantedor.TimeZone.TimeZoneUtil.ToUniversalTime(dt, this.TimeZoneInfo);
                }
            }

            return returnvalue;
        }
    }
}
