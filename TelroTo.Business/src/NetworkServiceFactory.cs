/*
 * Builds a network service per call, passing on the logging factory and mapping helper received at
 * construction together with the caller's options, so each returned service is a new instance.
 */
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy;
using TelroTo.Business.Model.ServiceOptions;
using System;

namespace TelroTo.Business
{
    public class NetworkServiceFactory : INetworkServiceFactory
    {
        private readonly ILogHelperFactory _logHelperFactory;
        private readonly IMappingHelper _mappingHelper;

        public NetworkServiceFactory(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper)
        {
            _logHelperFactory = logHelperFactory;
            _mappingHelper = mappingHelper;
        }

        public INetworkService GetNetworkService(NetworkServiceOptions networkServiceOptions)
        {
            // Null options are rejected before any service is built.
            if (networkServiceOptions is null)
            {
                throw new ArgumentException(nameof(networkServiceOptions));
            }

            return new NetworkService(_logHelperFactory, _mappingHelper, networkServiceOptions);
        }
    }
}
