// An input of a unit.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IInput : IDevice
    {
        bool CanDetectForceDoor { get; }
        bool CanDetectDoorOpenTooLong { get; }
    }
}
