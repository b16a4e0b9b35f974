using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.SignalRProxy;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for a master signal r proxy factory.
    /// </summary>
    public interface IMasterSignalRProxyFactory 
    {
        /// <summary>
        /// Gets the master signal r proxy.
        /// </summary>
        /// <param name="options">The options.</param>
        /// <returns></returns>
        IMasterSignalRProxy GetMasterSignalRProxy(MasterSignalRProxyOptions options);
    }
}
