/*
 * Creates a new master SignalR proxy on each call; every proxy shares the factory's log factory
 * and mapping helper and takes its settings from the given options.
 */
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.SignalRProxy;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using System;

namespace TelroTo.Business.Helpers
{
    public class MasterSignalRProxyFactory : IMasterSignalRProxyFactory
    {
        private readonly ILogHelperFactory _logHelperFactory;
        private readonly IMappingHelper _mappingHelper;

        public MasterSignalRProxyFactory(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper)
        {
            _logHelperFactory = logHelperFactory;
            _mappingHelper = mappingHelper;
        }

        public IMasterSignalRProxy GetMasterSignalRProxy(MasterSignalRProxyOptions options)
        {
            // Null options are rejected before any proxy is built.
            if(options == null)
            {
                throw new ArgumentException(nameof(options));
            }

            return new MasterSignalRProxy(_logHelperFactory, _mappingHelper, options);
        }
    }
}
