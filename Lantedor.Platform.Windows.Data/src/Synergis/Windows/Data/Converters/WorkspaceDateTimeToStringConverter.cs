namespace Lantedor.Synergis.Windows.Data.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Interfaces.Services;
    using Lantedor.TimeZone;
    using Lantedor.Windows.Data.Converters;
    using Lantedor.Workspace;

    /// <summary>
    /// Converts a DateTime to a string formatted for display in the Client and Config Tool
    /// </summary>
    [ValueConversion(typeof(DateTime), typeof(string))]
    public class DateTimeToStringConverter : Lantedor.Windows.Data.Converters.DateTimeToStringConverter
    {
        /// <summary>
        /// Gets or sets the time zone service used to resolve time zone differences (usually configured
        /// as a data source for a resource within the Client or CT; will use the default time zone
        /// if not specified)
        /// </summary>
        public ITimeZoneService TimeZoneService { get; set; }

        /// <summary>
        /// Gets or sets the entity GUID associated with this converter. The TimeZoneService will resolve
        /// the time zone from the entity's "UnitId" property, which can then be used to convert the
        /// given DateTime to local time
        /// </summary>
        public Guid EntityGuid { get; set; } = Guid.Empty;

        /// <summary>
        /// Gets or sets whether this converter should attempt to retrieve a time zone
        /// based on the current workspace.
        /// </summary>
        public bool AutoDetectTimeZone { get; set; }

        /// <summary>
        /// Gets or sets the time zone to use when converting to local time
        /// <para>WARNING: The Client and Config Tool will use values from their TimeZoneService instance
        /// to adjust UTC timestamps (unless the EntityGuid property is also set which allows lookup of the
        /// specific time zone associated with an entity like a device). This property is a loose alternative
        /// for cases where neither of those Client/CT features are used, but that usage is not recommended
        /// and likely only used in 3rd party applications (i.e. using SDK)</para>
        /// </summary>
        public System.TimeZoneInfo TimeZoneInfo { get; set; }

        /// <summary>
        /// See <see cref="IValueConverter"/>
        /// <para>Calls FormatDateTime base class method after time zone conversion</para>
        /// </summary>
        /// <param name="value">The date time</param>
        /// <param name="targetType">The target type to convert to</param>
        /// <param name="parameter">Format string to use most likely</param>
        /// <param name="culture">The culture info</param>
        /// <returns>The date time with the possibility change of time zone</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-DateTime input, including null, shows nothing.
            if (!(value is DateTime universalTime))
            {
                return null;
            }

            // Unless ShowUnsetValue is set, MinValue and MaxValue count as unset and show nothing.
            if (!ShowUnsetValue)
            {
                if (universalTime == DateTime.MinValue || universalTime == DateTime.MaxValue)
                {
                    return null;
                }
            }

            // The machine's local time is the result when neither a service nor TimeZoneInfo is
            // available.
            DateTime localTime = universalTime.ToLocalTime();
            bool isTimeZoneDisplayed = true;
            string timeZoneAbbreviation = string.Empty;

            // The detected service is stored, so detection happens once; later changes to the
            // application's workspace are not picked up.
            if (TimeZoneService == null && AutoDetectTimeZone)
            {
                TimeZoneService = (Application.Current as WorkspaceApplication)?.Workspace?.Services?.Get<ITimeZoneService>();
            }

            // The service takes precedence over TimeZoneInfo, and an entity's own zone takes
            // precedence over the service default.
            if (TimeZoneService != null)
            {
                isTimeZoneDisplayed = TimeZoneService.IsTimeZoneDisplayed;
                if (EntityGuid != Guid.Empty)
                {
                    localTime = TimeZoneService.ConvertTimeToLocal(universalTime, EntityGuid);
                    var entityTimeZone = TimeZoneService.GetTimeZone(EntityGuid);
                    timeZoneAbbreviation = TLanguage.GetTimeZoneAbbreviation(entityTimeZone, localTime);
                }
                else
                {
                    var localTimeZone = TimeZoneService.TimeZone;
                    localTime = TimeZoneService.ConvertTimeToLocal(universalTime, localTimeZone);
                    timeZoneAbbreviation = TLanguage.GetTimeZoneAbbreviation(localTimeZone, localTime);
                }
            }
            else if (TimeZoneInfo != null)
            {
                // This path has no abbreviation, so only the converted time is shown.
                localTime = TimeZoneUtil.ToLocalTime(universalTime, TimeZoneInfo);
            }

            return FormatDateTime(localTime, parameter as string, timeZoneAbbreviation, isTimeZoneDisplayed);
        }
    }

    /// <summary>
    /// Extension of <see cref="DateTimeToStringConverter"/> that automatically sets the correct time zone service
    /// </summary>
    public class WorkspaceDateTimeToStringConverter : DateTimeToStringConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceDateTimeToStringConverter"/> class.
        /// </summary>
        public WorkspaceDateTimeToStringConverter()
        {
            // Turning on auto-detection lets XAML use this converter without wiring a
            // TimeZoneService.
            AutoDetectTimeZone = true;
        }
    }
}
