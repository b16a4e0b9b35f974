using System;
using System.Collections.Generic;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Security;

namespace TelroTo.Business.Factories
{
    /// <summary>
    /// Factory for <see cref="ISlaveServiceFactory"/>
    /// </summary>
    public class SlaveServiceFactory : ISlaveServiceFactory
    {
        readonly ILoggerHelper _loggerHelper;
        readonly ILogHelperFactory _logHelperFactory;
        readonly IMappingHelper _mappingHelper;
        
        /// <summary>
        /// Creates a new instance of type <see cref="SlaveServiceFactory"/>
        /// </summary>
        public SlaveServiceFactory(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper)
        {
            _loggerHelper = logHelperFactory.CreateLoggerHelper("SlaveServiceFactory");
            _logHelperFactory = logHelperFactory;
            _mappingHelper = mappingHelper;
        }

        /// <summary>
        /// Returns an instance of type <see cref="ISlaveService"/>
        /// </summary>
        /// <param name="slaveServiceOptions">An instance of type <see cref="SlaveServiceOptions"/></param>
        /// <param name="certificateValidators">An instance of type <see cref="IEnumerable{T}"/> where T is <see cref="ICertificateValidator"/></param>
        public ISlaveService GetSlaveService(SlaveServiceOptions slaveServiceOptions, IEnumerable<ICertificateValidator> certificateValidators)
        {
            // certificateValidators is not checked here and is passed to SlaveService as given.
            if (slaveServiceOptions == null)
                throw new ArgumentNullException(nameof(slaveServiceOptions));

            return new SlaveService(_logHelperFactory, _mappingHelper, slaveServiceOptions, certificateValidators);
        }
    }
}
