using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Sets custom properties of the unit's devices (one update a device and property).</summary>
    public static class DeviceCustomProperties
    {
        public static IRequest Create(IEnumerable<DeviceCustomPropertyUpdate> updates)
            => new RequestWithXmlBody(DateTime.UtcNow, Method.Patch, "/Devices/CustomProperties", RequestSettings.Default, ProtocolXml.List("DeviceCustomProperties", updates));
    }
}
