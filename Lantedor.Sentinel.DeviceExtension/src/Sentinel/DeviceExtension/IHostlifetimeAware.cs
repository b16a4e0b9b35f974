// Told by the host when it loads a plug-in and when it shuts down.
using System;
using Unity;

namespace Lantedor.Sentinel.DeviceExtension
{
    public interface IHostlifetimeAware
    {
        void OnHostLoad(IUnityContainer container);

        void OnHostShutdown();
    }
}
