using System;
using TelroTo.Common.Helpers;
using TelroTo.Modules.Core.Caching;
using TelroTo.Modules.Core.Providers;
using TelroTo.Modules.Core.Proxies.SystemReportProxy;

namespace TelroTo.Modules.Core.Factories
{
    /// <summary>
    /// Services of the online report service at the address from the settings, carrying the token the
    /// report service issued to this machine (asked for with the hash of the machine name).
    /// </summary>
    public class SystemReportServiceFactory : ISystemReportServiceFactory
    {
        private readonly ICoreSettingsProvider _settings;
        private readonly OnlineTokenCache _tokenCache;

        public SystemReportServiceFactory(ICoreSettingsProvider settings, IDataObfuscator dataObfuscator)
        {
            _settings = settings;
            _tokenCache = new OnlineTokenCache(() =>
                SystemReportService.RequestToken(_settings.SystemReportServiceAddress, _settings.RequestTimeout, dataObfuscator.ObfuscateString(Environment.MachineName)));
        }

        public ISystemReportService GetSystemReportService()
        {
            return new SystemReportService(_settings.SystemReportServiceAddress, _settings.RequestTimeout, _tokenCache.GetToken());
        }

        public void ResetToken()
        {
            _tokenCache.Reset();
        }
    }
}
