using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Reads the cardholder groups the unit holds, each with its guard (for partial synchronisation).</summary>
    public static class GetCardholderGroupGuards
    {
        public static IRequestWithResponseParser<CardholderGroupIdentity[]> Create()
            => new Request<CardholderGroupIdentity[]>(DateTime.UtcNow, Method.Get, "/CardholderGroups/Guards", RequestSettings.Default, new XmlSerializerParser<CardholderGroupIdentity[]>("CardholderGroups"));
    }
}
