using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Reads the page guards of the cardholder parent-link store, given the capacity the host expects; a unit whose store has another capacity says so.</summary>
    public static class GetCardholderParentsGuards
    {
        public static IRequestWithResponseParser<CardholderParentsGuardsResponse> Create(Guid roleGuid, int capacity)
            => new Request<CardholderParentsGuardsResponse>(DateTime.UtcNow, Method.Get, "/Stores/" + roleGuid.ToString("D") + "/CardholderParents/Guards?capacity=" + capacity, RequestSettings.Default,
                new XmlElementParser<CardholderParentsGuardsResponse>(CardholderParentsGuardsResponse.FromXml));
    }
}
