using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Reads the custom fields the unit asks to be synchronised (their names).</summary>
    public static class GetCustomFieldsToSync
    {
        public static IRequestWithResponseParser<string[]> Create()
            => new Request<string[]>(DateTime.UtcNow, Method.Get, "/CustomFields/ToSync", RequestSettings.Default, new XmlSerializerParser<string[]>("CustomFields"));
    }
}
