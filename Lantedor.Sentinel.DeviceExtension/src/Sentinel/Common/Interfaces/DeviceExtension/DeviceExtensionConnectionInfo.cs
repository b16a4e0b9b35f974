// The connection information of a unit reached over IP: its end point.
using System;
using System.Net;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public class DeviceExtensionConnectionInfo : IUnitConnectionInfo, ICloneable
    {
        public DeviceExtensionConnectionInfo() { }

        public DeviceExtensionConnectionInfo(IPEndPoint endPoint) { EndPoint = endPoint; }

        public IPEndPoint EndPoint { get; set; }

        /// <summary>The unit's id for the host: its end point.</summary>
        public virtual string UniqueID => EndPoint?.ToString();

        public virtual object Clone() => new DeviceExtensionConnectionInfo(EndPoint == null ? null : new IPEndPoint(EndPoint.Address, EndPoint.Port));

        public override string ToString() => UniqueID;
    }
}
