/*
 * Declares a factory that turns GusServiceOptions into an IGusServiceProxy.
 */
using TelroTo.Business.Model.ServiceOptions;

namespace TelroTo.Modules.Download.Proxies.Gus.Factories
{
    public interface IGusServiceProxyFactory
    {
        IGusServiceProxy GetGusServiceProxy(GusServiceOptions gusServiceOptions);
    }
}
