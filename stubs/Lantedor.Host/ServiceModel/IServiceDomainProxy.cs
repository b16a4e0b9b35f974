// Stand-in for the host platform's proxy to a service domain.
using System;
using System.Threading.Tasks;

namespace Lantedor.ServiceModel
{
    public interface IServiceDomainProxy
    {
        Task CreateServiceIfNotExistAsync(Type serviceType, string serviceId, object[] args);

        Task DestroyServiceAsync(string serviceId);

        T CreateServiceProxy<T>(string serviceId) where T : class;
    }
}
