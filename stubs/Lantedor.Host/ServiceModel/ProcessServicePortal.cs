// Stand-in for the host platform's service portal of the running process (what the role sets in
// Publishing.Core.GlobalServiceHost.ServicePortal): it reaches the services of the process's own host in-process.
using Lantedor.ServiceModel.Publishing.Core;

namespace Lantedor.ServiceModel
{
    public class ProcessServicePortal : IServicePortal
    {
        public ServiceDomainProxy CreateServiceDomainProxy(string serviceDomainUri) => new ServiceDomainProxy(serviceDomainUri);

        public IServiceHostProxy CreateServiceHostProxy(string serviceHostUri) => GlobalServiceHost.ServiceHostProxy;

        /// <summary>A service named "/Domain/Location".</summary>
        public T CreateServiceProxy<T>(string serviceUri) where T : class
        {
            string uri = (serviceUri ?? string.Empty).Trim('/');
            int slash = uri.LastIndexOf('/');
            return new ServiceDomainProxy(slash < 0 ? string.Empty : uri.Substring(0, slash)).CreateServiceProxy<T>(uri.Substring(slash + 1));
        }
    }
}
