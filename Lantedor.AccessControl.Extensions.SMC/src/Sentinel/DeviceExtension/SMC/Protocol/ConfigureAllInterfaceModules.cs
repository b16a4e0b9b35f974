using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Replaces the interface modules the host owns on the unit (those the unit does not discover itself).</summary>
    public static class ConfigureAllInterfaceModules
    {
        public static IRequest Create<T>(IEnumerable<T> interfaceModules)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Put, "/Interfaces/HostOwned", RequestSettings.Default, ProtocolXml.List("Interfaces", interfaceModules));
    }
}
