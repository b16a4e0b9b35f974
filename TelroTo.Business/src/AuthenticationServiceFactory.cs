/*
 * Builds a new AuthenticationService from the log helper factory and mapping helper received at
 * construction, together with the options the caller passes.
 */
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy;

namespace TelroTo.Business {

    public class AuthenticationServiceFactory : IAuthenticationServiceFactory {

        private readonly ILogHelperFactory _logHelperFactory;
        private readonly IMappingHelper _mappingHelper;

        #region Constructor

        public AuthenticationServiceFactory(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper) {
            _logHelperFactory = logHelperFactory;
            _mappingHelper = mappingHelper;
        }

        #endregion

        /// <summary>
        /// Nothing is cached: each call returns a fresh service bound to the given options.
        /// </summary>
        public IAuthenticationService GetAuthenticationService(AuthenticationServiceOptions authenticationServiceOptions) {
            return new AuthenticationService(_logHelperFactory, _mappingHelper, authenticationServiceOptions);
        }
    }
}
