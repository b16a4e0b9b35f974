/*
 * Builds a GUS service proxy for given options. It asks the GUS service factory for a service that
 * matches the options, then wraps that service in a new GusServiceProxy with the shared logger
 * factory and mapping helper. Each call creates a fresh proxy; nothing is cached here.
 */
using System;
using TelroTo.Business;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy;

namespace TelroTo.Modules.Download.Proxies.Gus.Factories
{
    public class GusServiceProxyFactory : IGusServiceProxyFactory
    {
        private readonly ILogHelperFactory _logHelperFactory;
        private readonly IMappingHelper _mappingHelper;
        private readonly IGusServiceFactory _gusServiceFactory;

        public GusServiceProxyFactory(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IGusServiceFactory gusServiceFactory)
        {
            _logHelperFactory = logHelperFactory;
            _mappingHelper = mappingHelper;
            _gusServiceFactory = gusServiceFactory;
        }

        public IGusServiceProxy GetGusServiceProxy(GusServiceOptions gusServiceOptions)
        {
            // Null options are refused before the service factory is called.
            if (gusServiceOptions == null)
            {
                throw new ArgumentNullException(nameof(GusServiceOptions));
            }

            var gusService = _gusServiceFactory.GetGusService(gusServiceOptions);
            return new GusServiceProxy(_logHelperFactory, _mappingHelper, gusService);
        }
    }
}
