/*
 * Creates blob services on request. The log-helper factory and mapping helper received at
 * construction are held and passed, with the caller's options, to a new BlobService on each
 * GetBlobService call.
 */
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Security;

namespace TelroTo.Business
{
    public class BlobServiceFactory : IBlobServiceFactory
    {
        private readonly ILogHelperFactory _logHelperFactory;
        private readonly IMappingHelper _mappingHelper;

        public BlobServiceFactory(ILogHelperFactory logHelperFactory,
            IMappingHelper mappingHelper)
        {
            _logHelperFactory = logHelperFactory;
            _mappingHelper = mappingHelper;
        }
        public IBlobService GetBlobService(BlobServiceOptions blobServiceOptions)
        {
            // Each call builds a fresh instance, so services built with different options share
            // only these two helpers.
            return new BlobService(_logHelperFactory, _mappingHelper, blobServiceOptions);
        }
    }
}
