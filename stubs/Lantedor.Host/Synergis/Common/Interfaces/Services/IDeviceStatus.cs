// Stand-in for the host platform's status of one kind of device.
using System;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IDeviceStatus
    {
    }
}
