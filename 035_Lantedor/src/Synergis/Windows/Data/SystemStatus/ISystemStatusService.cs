using System;
using Lantedor.Workspace.Services;

namespace Lantedor.Synergis.Windows.Data.SystemStatus
{
    /// <summary>
    /// The workspace service that holds the system status providers (types) of the loaded modules.
    /// </summary>
    public interface ISystemStatusService : IService
    {
        void RegisterProvider(Type providerType);

        void UnregisterProvider(Type providerType);
    }
}
