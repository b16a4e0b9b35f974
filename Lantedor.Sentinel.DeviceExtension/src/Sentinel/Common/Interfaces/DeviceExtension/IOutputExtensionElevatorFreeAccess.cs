// An output driver that can put an elevator floor in free access.
using System;

namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    public interface IOutputExtensionElevatorFreeAccess
    {
    }
}
