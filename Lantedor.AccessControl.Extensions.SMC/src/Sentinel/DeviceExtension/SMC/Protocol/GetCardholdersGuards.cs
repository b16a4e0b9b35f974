/*
 * Builds a GET for one role's cardholder page guards, with the role id in the D form.
 * XmlSerializerParser reads the answer as a long array under a Guards root.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Reads the page guards of the cardholder store.</summary>
    public static class GetCardholdersGuards
    {
        public static IRequestWithResponseParser<long[]> Create(Guid roleGuid)
            => new Request<long[]>(DateTime.UtcNow, Method.Get, "/Stores/" + roleGuid.ToString("D") + "/Cardholders/Guards", RequestSettings.Default, new XmlSerializerParser<long[]>("Guards"));
    }
}
