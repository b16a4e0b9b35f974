using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Grants the pending access request at a door (host decision), as the host's arguments say.</summary>
    public static class GrantAccess
    {
        public static IRequest Create(GrantAccessArguments args)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Post, "/Doors/Grant", RequestSettings.LowLatency,
                ProtocolXml.Element("GrantAccess", args, 0).ToString(System.Xml.Linq.SaveOptions.DisableFormatting));
    }
}
