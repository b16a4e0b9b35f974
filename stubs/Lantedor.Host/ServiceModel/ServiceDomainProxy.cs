// Stand-in for the host platform's proxy to a service domain (Lantedor.ServiceModel.ServiceDomainProxy): the domains of
// this process's own service host (GlobalServiceHost), whose services are reached in-process.
using System;
using Lantedor.ServiceModel.Publishing.Core;
using System.Threading.Tasks;

namespace Lantedor.ServiceModel
{
    public class ServiceDomainProxy : IServiceDomainProxy
    {
        /// <summary>A proxy of the domain a URI such as "/Domain/" names.</summary>
        public ServiceDomainProxy(string serviceDomainUri)
        {
            ServiceDomain = (serviceDomainUri ?? string.Empty).Trim('/');
        }

        public string ServiceDomain { get; }

        /// <summary>The service published at that location of the domain; ServiceNotFoundException when there is none of that contract.</summary>
        public T CreateServiceProxy<T>(string serviceId) where T : class =>
            GlobalServiceHost.ServiceHostProxy.GetService(ServiceDomain, serviceId) as T
            ?? throw new ServiceNotFoundException($"No {typeof(T).Name} at {serviceId} in the service domain {ServiceDomain}.");

        public Task CreateServiceIfNotExistAsync(Type serviceType, string serviceId, object[] args)
        {
            GlobalServiceHost.ServiceHostProxy.GetOrAddService(ServiceDomain, serviceId, () => Activator.CreateInstance(serviceType, args));
            return Task.CompletedTask;
        }

        public Task DestroyServiceAsync(string serviceId)
        {
            GlobalServiceHost.ServiceHostProxy.RemoveService(ServiceDomain, serviceId);
            return Task.CompletedTask;
        }
    }
}
