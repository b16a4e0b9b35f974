/*
 * Builds an IGusService for a given set of options by passing the factory's stored log helper
 * factory and mapping helper, along with those options, to a new GusService. Each call returns a
 * fresh instance.
 */
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy;
using System;

namespace TelroTo.Business
{
    public class GusServiceFactory : IGusServiceFactory 
    {
        private readonly ILogHelperFactory _logHelperFactory;
        private readonly IMappingHelper _mappingHelper;

        public GusServiceFactory(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper)
        {
            _logHelperFactory = logHelperFactory;
            _mappingHelper = mappingHelper;
        }

        public IGusService GetGusService(GusServiceOptions gusServiceOptions) 
        {
            // Null options are rejected here, before any service is built.
            if (gusServiceOptions == null)
            {
                throw new ArgumentException("gusServiceOptions");
            }

            return new GusService(_logHelperFactory, _mappingHelper, gusServiceOptions);
        }
    }
}
