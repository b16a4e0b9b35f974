/*
 * Builds a new download center client on every call from the provider's address and request
 * timeout. Both settings are read at call time, so a changed setting applies to the next client.
 */
using TelroTo.Modules.Core.Providers;
using TelroTo.Modules.Core.Proxies.DownloadCenterProxy;

namespace TelroTo.Modules.Core.Factories
{
    public class DownloadCenterServiceFactory : IDownloadCenterServiceFactory
    {
        private readonly ICoreSettingsProvider _settings;

        public DownloadCenterServiceFactory(ICoreSettingsProvider settings)
        {
            _settings = settings;
        }

        public IDownloadCenterService GetDownloadCenterService() => new DownloadCenterService(_settings.DownloadCenterAddress, _settings.RequestTimeout);
    }
}
