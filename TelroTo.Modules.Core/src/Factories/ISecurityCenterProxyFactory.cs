using TelroTo.Modules.Core.Proxies.SecurityCenterProxy;

namespace TelroTo.Modules.Core.Factories
{
    public interface ISecurityCenterProxyFactory
    {
        /// <summary>A new proxy to the directory; the caller disposes it.</summary>
        ISecurityCenterProxy GetSecurityCenterProxy();
    }
}
