/*
 * Creates a new GUS web service client on every call. The parameterless overload uses the
 * configured address; the other takes any base address but still uses the configured request
 * timeout.
 */
using System;
using TelroTo.Modules.Core.Providers;
using TelroTo.Modules.Core.Proxies.GusWebServiceProxy;

namespace TelroTo.Modules.Core.Factories
{
    public class GusWebServiceFactory : IGusWebServiceFactory
    {
        private readonly ICoreSettingsProvider _settings;

        public GusWebServiceFactory(ICoreSettingsProvider settings)
        {
            _settings = settings;
        }

        public IGusWebService GetGusWebService() => GetGusWebService(_settings.GusWebServiceAddress);

        public IGusWebService GetGusWebService(Uri baseAddress) => new GusWebService(baseAddress, _settings.RequestTimeout);
    }
}
