// Stand-in for the host platform's time zone service of the workspace (the zone of the user and of each entity).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface ITimeZoneService
    {
        /// <summary>The time zone the user works in.</summary>
        TimeZoneInfo TimeZone { get; }

        /// <summary>Whether times are shown with their time zone.</summary>
        bool IsTimeZoneDisplayed { get; }

        TimeZoneInfo GetTimeZone(Guid entityGuid);

        DateTime ConvertTimeToLocal(DateTime utcTime, Guid entityGuid);

        DateTime ConvertTimeToLocal(DateTime utcTime, TimeZoneInfo timeZone);

        DateTime ConvertTimeToUTC(DateTime localTime, Guid entityGuid);

        DateTime ConvertTimeToUTC(DateTime localTime, TimeZoneInfo timeZone);

        string ConvertDateTimeToLocalString(DateTime utcTime, Guid entityGuid, DateTimeType dateTimeType);

        string ConvertDateTimeToLocalString(DateTime utcTime, TimeZoneInfo timeZone, DateTimeType dateTimeType);

        /// <summary>Whether times of devices are shown in the zone of the device.</summary>
        bool UseDeviceTimezones { get; }

        event EventHandler Modified;
    }
}
