// Stand-in for the host platform's contract of a device driver bound to its descriptor.
using System;

namespace Lantedor.AccessControl.Common.Interfaces.AccessControl
{
    public interface IRealDeviceExtension<out T>
    {
        T Descriptor { get; }
    }
}
