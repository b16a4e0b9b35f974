using System;
using System.Threading.Tasks;
using Lantedor.ServiceModel;
using Lantedor.Reflection;

namespace Lantedor.UnitAssistant.Interface.Services
{
    /// <summary>
    /// Default behavior of the IServicePortal, (service locator strategy)
    /// https://en.wikipedia.org/wiki/Service_locator_pattern
    /// to get the uri of a service and request a proxy to this service by its interface
    /// </summary>
    public class ServicePortalFacade : IServicePortalFacade
    {
        /// <summary>
        /// Not checked for null; a null portal fails only on first use.
        /// </summary>
        private readonly IServicePortal m_servicePortal;

        /// <summary>
        /// Service Locator Constructor
        /// https://en.wikipedia.org/wiki/Service_locator_pattern
        /// </summary>
        /// <param name="servicePortal">the ServicePortal instance normally retrived by IServiceManager</param>
        public ServicePortalFacade(Lantedor.ServiceModel.IServicePortal servicePortal)
        {
            m_servicePortal = servicePortal;
        }

        /// <summary>
        /// Will create service if it isn't already created
        /// </summary>
        /// <typeparam name="TService">The service type</typeparam>
        /// <typeparam name="TServiceInterface">The service interface type</typeparam>
        /// <param name="serviceId">The service id</param>
        /// <param name="serviceDomainUri">The service domain uri</param>
        public async Task<TServiceInterface> CreateServiceProxyAsync<TService, TServiceInterface>(string serviceDomainUri, string serviceId)
            where TServiceInterface : class
        {
            // The proxy address is the domain uri and the service id joined with no separator, so
            // the domain uri must end in whatever separator the portal expects.
            await m_servicePortal.CreateServiceDomainProxy(serviceDomainUri).CreateServiceIfNotExistAsync(typeof(TService), serviceId, new object[] { });
            return m_servicePortal.CreateServiceProxy<TServiceInterface>(serviceDomainUri + serviceId);
        }

        /// <summary>
        /// Creates service if doesn't exist
        /// </summary>
        /// <typeparam name="TServiceInterface">Generic type of the service</typeparam>
        /// <param name="serviceDomainUri">Uri of the targeted service</param>
        /// <param name="serviceId">Id of the service</param>
        /// <returns>A proxy to the service</returns>
        public TServiceInterface CreateServiceProxy<TServiceInterface>(string serviceDomainUri, string serviceId) where TServiceInterface : class
        {
            // Only builds a proxy; unlike CreateServiceProxyAsync it does not create the service.
            return m_servicePortal.CreateServiceProxy<TServiceInterface>(serviceDomainUri + serviceId);
        }

        /// <summary>
        /// Destroy service if exists
        /// </summary>
        /// <param name="serviceId">The service id</param>
        /// <param name="serviceDomainUri">The service domain uri</param>
        public Task DestroyServiceAsync(string serviceDomainUri, string serviceId)
        {
            return m_servicePortal.CreateServiceDomainProxy(serviceDomainUri).DestroyServiceAsync(serviceId);
        }

        /// <summary>
        /// Subscribes a for the service being lost(crashed or not reachable)
        /// </summary>
        /// <param name="serviceProxy">An instance of the service proxy</param>
        /// <param name="serviceLostHandler">The event handler when the service is lost</param>
        public Task SubscribeServiceLostAsync<TServiceInterface>(TServiceInterface serviceProxy, EventHandler<ServiceLostEventArgs> serviceLostHandler)
        {
            // Static call; the portal given to this facade is not used here.
            return ServiceProxy.SubscribeServiceLostAsync(serviceProxy, serviceLostHandler);
        }

        /// <summary>
        /// Unsubscribes a for the service being lost(crashed or not reachable)
        /// </summary>
        /// <param name="serviceProxy">An instance of the service proxy</param>
        /// <param name="serviceLostHandler">The event handler when the service is lost</param>
        public void UnsubscribeServiceLost<TServiceInterface>(TServiceInterface serviceProxy, EventHandler<ServiceLostEventArgs> serviceLostHandler)
        {
            ServiceProxy.UnsubscribeServiceLost(serviceProxy, serviceLostHandler);
        }


        /// <summary>
        /// Checks if a service domain by its domain URI exists.
        /// </summary>
        public Task<bool> ServiceDomainExistsAsync(string serviceHostUri, string serviceDomainUri)
        {
            return m_servicePortal.CreateServiceHostProxy(serviceHostUri).ServiceDomainExistsAsync(serviceDomainUri);
        }
    }
}
