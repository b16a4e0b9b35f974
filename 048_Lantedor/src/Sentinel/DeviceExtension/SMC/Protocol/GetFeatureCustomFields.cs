using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Reads the custom fields the unit's features need (their names).</summary>
    public static class GetFeatureCustomFields
    {
        public static IRequestWithResponseParser<string[]> Create()
            => new Request<string[]>(DateTime.UtcNow, Method.Get, "/CustomFields/Features", RequestSettings.Default, new XmlSerializerParser<string[]>("CustomFields"));
    }
}
