// Stand-in for the host platform's provider of a system status view.
using System;

namespace Lantedor.Platform.Interfaces.SystemStatus.Providers
{
    public interface ISystemStatusProvider
    {
    }
}
