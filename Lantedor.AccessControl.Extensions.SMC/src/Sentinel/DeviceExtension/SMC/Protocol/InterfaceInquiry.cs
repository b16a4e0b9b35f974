using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// Reads the interface modules of the unit.
    /// </summary>
    public static class InterfaceInquiry
    {
        public static IRequestWithResponseParser<SMCInterface[]> Create()
            => new Request<SMCInterface[]>(DateTime.UtcNow, Method.Get, "/Interfaces", RequestSettings.Default, new XmlSerializerParser<SMCInterface[]>("Interfaces"));
    }
}
