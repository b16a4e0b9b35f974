// An output (relay) of a unit.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IOutput : IDevice
    {
    }
}
