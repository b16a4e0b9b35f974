using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Sets properties of the unit's devices (one update a device and property).</summary>
    public static class DeviceProperties
    {
        public static IRequest Create(IEnumerable<DevicePropertyUpdate> updates)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Patch, "/Devices/Properties", RequestSettings.Default, ProtocolXml.List("DeviceProperties", updates));
    }
}
