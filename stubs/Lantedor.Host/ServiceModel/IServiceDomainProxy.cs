// Stand-in for the host platform's proxy to a service domain.
using System;
using System.Threading.Tasks;

namespace Lantedor.ServiceModel
{
    public interface IServiceDomainProxy
    {
        Task CreateServiceIfNotExistAsync(Type serviceType, string serviceId, object[] args);

        Task DestroyServiceAsync(string serviceId);

        /// <summary>A proxy of the service of that contract at the location in the domain; null when there is none.</summary>
        T CreateServiceProxy<T>(string serviceLocation) where T : class;
    }
}
