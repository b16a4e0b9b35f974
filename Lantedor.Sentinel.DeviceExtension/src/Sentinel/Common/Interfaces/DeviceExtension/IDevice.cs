// A device (input, output, reader) of a unit as the host describes it to the extension.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IDevice
    {
        /// <summary>The device's id, unique within its unit.</summary>
        string UniqueID { get; }
    }
}
