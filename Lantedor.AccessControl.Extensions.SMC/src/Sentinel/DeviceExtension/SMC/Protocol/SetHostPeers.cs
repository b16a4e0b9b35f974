using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Sets the addresses the unit accepts its managing host from (the role's addresses, for fail-over).
    /// </summary>
    public static class SetHostPeers
    {
        public static IRequest Create(IEnumerable<string> hostAddresses)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, "/HostPeers", RequestSettings.Default,
                "<HostPeers>" + string.Concat(hostAddresses.Select(a => "<Address>" + SecurityElement.Escape(a) + "</Address>")) + "</HostPeers>");
    }
}
