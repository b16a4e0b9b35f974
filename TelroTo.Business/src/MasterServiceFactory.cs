/*
 * Creates master services after checking their inputs. GetMasterService rejects missing options or
 * certificate validators with ArgumentNullException. Otherwise it passes both, with the log-helper
 * factory and mapping helper held since construction, into a new MasterService.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Security;

namespace TelroTo.Business
{
    public class MasterServiceFactory : IMasterServiceFactory
    {
        private readonly ILoggerHelper _logger;
        private readonly ILogHelperFactory _logHelperFactory;
        private readonly IMappingHelper _mappingHelper;

        public MasterServiceFactory(ILogHelperFactory logHelperFactory,
            IMappingHelper mappingHelper)
        {
            _logger = logHelperFactory.CreateLoggerHelper("MasterServiceFactory");
            _logHelperFactory = logHelperFactory;
            _mappingHelper = mappingHelper;
        }

        public IMasterService GetMasterService(MasterServiceOptions masterServiceOptions,
            IEnumerable<ICertificateValidator> certificateValidators)
        {
            // The options are checked first, so when both arguments are bad the exception names
            // the options.
            if (masterServiceOptions == null)
            {
                throw new ArgumentNullException("masterServiceOptions");
            }
            // This check goes through the IsNullOrEmpty extension, so a sequence it reports as
            // empty is rejected with the same ArgumentNullException as a null one.
            if (certificateValidators.IsNullOrEmpty())
            {
                throw new ArgumentNullException("certificateValidators");
            }
            return new MasterService(_logHelperFactory, _mappingHelper, masterServiceOptions, certificateValidators);
        }

    }
}
