// A reader of a unit.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IReader : IDevice
    {
    }
}
