/*
 * Facade for creating service proxies, destroying services, subscribing to service-lost
 * notifications and checking whether a service domain exists. Most members are keyed by a domain
 * URI plus a service ID.
 */
namespace Lantedor.UnitAssistant.Interface.Services
{
    using global::Lantedor.ServiceModel;

    using System;
    using System.Threading.Tasks;

    public interface IServicePortalFacade
    {
        /// <summary>
        /// The async overload takes an extra TService type argument that the synchronous
        /// CreateServiceProxy does not.
        /// </summary>
        Task<TServiceInterface> CreateServiceProxyAsync<TService, TServiceInterface>(string serviceDomainUri, string serviceId) where TServiceInterface : class;

        TServiceInterface CreateServiceProxy<TServiceInterface>(string serviceDomainUri, string serviceId) where TServiceInterface : class;

        Task DestroyServiceAsync(string serviceDomainUri, string serviceId);

        /// <summary>
        /// Subscribing is awaited while UnsubscribeServiceLost is synchronous; both take the proxy
        /// and the handler delegate.
        /// </summary>
        Task SubscribeServiceLostAsync<TServiceInterface>(TServiceInterface serviceProxy, EventHandler<ServiceLostEventArgs> serviceLostHandler);

        void UnsubscribeServiceLost<TServiceInterface>(TServiceInterface serviceProxy, EventHandler<ServiceLostEventArgs> serviceLostHandler);

        Task<bool> ServiceDomainExistsAsync(string serviceHostUri, string serviceDomainUri);
    }
}
