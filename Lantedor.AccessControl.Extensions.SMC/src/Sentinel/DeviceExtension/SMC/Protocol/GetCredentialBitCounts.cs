using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Reads the bit counts of the credential stores the unit holds for this role.</summary>
    public static class GetCredentialBitCounts
    {
        public static IRequestWithResponseParser<int[]> Create(Guid roleGuid)
            => new Request<int[]>(DateTime.UtcNow, Method.Get, "/Stores/" + roleGuid.ToString("D") + "/Credentials/BitCounts", RequestSettings.Default, new XmlSerializerParser<int[]>("BitCounts"));
    }
}
