// Stand-in for the host platform's proxy to a service domain of this process's own service host
// (GlobalServiceHost.ServiceHostProxy, in-process): the domain URI "/name/" names the domain "name".
using System;
using System.Threading.Tasks;
using Lantedor.ServiceModel.Publishing.Core;

namespace Lantedor.ServiceModel
{
    public class ServiceDomainProxy : IServiceDomainProxy
    {
        public ServiceDomainProxy(string serviceDomainUri)
        {
            ServiceDomain = (serviceDomainUri ?? string.Empty).Trim('/');
        }

        public string ServiceDomain { get; }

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

        public T CreateServiceProxy<T>(string serviceLocation) where T : class
            => GlobalServiceHost.ServiceHostProxy.GetService(ServiceDomain, serviceLocation) as T;
    }
}
