// Stand-in for the host platform's device-integration logger: a logger owned by one object, released with it.
using System;

namespace Lantedor.DeviceIntegration.Logging
{
    public interface ILogger : IDisposable
    {
    }
}
