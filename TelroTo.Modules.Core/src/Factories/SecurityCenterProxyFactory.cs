using TelroTo.Business.Model;
using TelroTo.Modules.Core.Providers;
using TelroTo.Modules.Core.Proxies.SecurityCenterProxy;

namespace TelroTo.Modules.Core.Factories
{
    /// <summary>
    /// Proxies to the directory at the address from the settings, signed in with the web token that the
    /// master parameters hold for the server administration.
    /// </summary>
    public class SecurityCenterProxyFactory : ISecurityCenterProxyFactory
    {
        private readonly ICoreSettingsProvider _settings;
        private readonly IMasterGusParameters _masterGusParameters;

        public SecurityCenterProxyFactory(ICoreSettingsProvider settings, IMasterGusParameters masterGusParameters)
        {
            _settings = settings;
            _masterGusParameters = masterGusParameters;
        }

        public ISecurityCenterProxy GetSecurityCenterProxy()
        {
            return new SecurityCenterProxy(_settings.SecurityCenterAddress, _settings.RequestTimeout, _masterGusParameters.ServerAdminWebToken);
        }
    }
}
