using System;
using System.Security;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Sets the time zone the unit evaluates schedules in, as the serialized TimeZoneInfo (rules included).
    /// </summary>
    public static class SetLocalTimezone
    {
        public static IRequest Create(TimeZoneInfo timeZone)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, "/Controller/TimeZone", RequestSettings.Default,
                "<TimeZone>" + SecurityElement.Escape(timeZone.ToSerializedString()) + "</TimeZone>");
    }
}
