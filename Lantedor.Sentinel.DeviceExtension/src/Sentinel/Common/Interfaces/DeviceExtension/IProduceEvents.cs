// Something that raises extension events through a port.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IProduceEvents
    {
        IOutPortOfExtensionEvents EventTarget { get; }
    }
}
