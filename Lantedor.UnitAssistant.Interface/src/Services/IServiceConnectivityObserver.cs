using System.Threading.Tasks;

namespace Lantedor.UnitAssistant.Interface.Services
{
    /// <summary>
    /// Defines that a service can be observed for connectivity, and reacts when all or some of its
    /// service agents become connected.
    /// </summary>
    /// <typeparam name="TService"></typeparam>
    public interface IServiceConnectivityObserver<TService>
        where TService : class
    {
        /// <summary>
        /// Called when one or more service agent of this service handle becomes connected.
        /// </summary>
        /// <param name="serviceHandle">The service handle that got one or more of its agents connected.</param>
        /// <returns></returns>
        Task OnServiceConnectedAsync(ILantedorServiceHandle<TService> serviceHandle);
    }
}
