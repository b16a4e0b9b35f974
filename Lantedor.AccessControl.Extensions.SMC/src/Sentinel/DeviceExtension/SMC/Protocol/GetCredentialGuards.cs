using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Reads the page guards of the credential store of one bit count.</summary>
    public static class GetCredentialGuards
    {
        public static IRequestWithResponseParser<long[]> Create(Guid roleGuid, int bitCount)
            => new Request<long[]>(DateTime.UtcNow, Method.Get, "/Stores/" + roleGuid.ToString("D") + "/Credentials/" + bitCount + "/Guards", RequestSettings.Default, new XmlSerializerParser<long[]>("Guards"));
    }
}
