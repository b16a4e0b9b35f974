// Stand-in for the host platform's client proxy of a server's service host (Lantedor.ServiceModel.ServiceHostProxy).
// The process's own host (GlobalServiceHost) keeps its service domains and their services in-process.
using System.Collections.Generic;

namespace Lantedor.ServiceModel
{
    public class ServiceHostProxy : IServiceHostProxy
    {
        // Service domain -> location -> service.
        private readonly Dictionary<string, Dictionary<string, object>> m_domains = new Dictionary<string, Dictionary<string, object>>();

        internal bool HasServiceDomains { get { lock (m_domains) return m_domains.Count > 0; } }

        /// <summary>
        /// Creates the domain when missing and a TService at the location in it when none is there; gives the location's
        /// service. False when the location holds a service of another contract.
        /// </summary>
        public bool CreateServiceIfNotExist<TService, TContract>(ServiceDomainCreationInfo creationInfo, string location, out TContract service)
            where TService : TContract, new()
        {
            object existing = GetOrAddService(creationInfo.ServiceDomain, location, () => new TService());
            service = existing is TContract contract ? contract : default(TContract);
            return existing is TContract;
        }

        /// <summary>The service at a location of a domain; null when there is none.</summary>
        public object GetService(string serviceDomain, string location)
        {
            lock (m_domains)
                return m_domains.TryGetValue(serviceDomain, out var services) && services.TryGetValue(location, out var service) ? service : null;
        }

        public object GetOrAddService(string serviceDomain, string location, System.Func<object> create)
        {
            lock (m_domains)
            {
                if (!m_domains.TryGetValue(serviceDomain, out var services))
                    m_domains[serviceDomain] = services = new Dictionary<string, object>();
                if (!services.TryGetValue(location, out var service))
                    services[location] = service = create();
                return service;
            }
        }

        public void RemoveService(string serviceDomain, string location)
        {
            object service;
            lock (m_domains)
            {
                if (!m_domains.TryGetValue(serviceDomain, out var services) || !services.TryGetValue(location, out service))
                    return;
                services.Remove(location);
            }
            ServiceProxy.RaiseServiceLost(service, "The service " + location + " was destroyed.");
        }

        public System.Threading.Tasks.Task<bool> ServiceDomainExistsAsync(string serviceDomainUri)
        {
            lock (m_domains)
                return System.Threading.Tasks.Task.FromResult(m_domains.ContainsKey((serviceDomainUri ?? string.Empty).Trim('/')));
        }

        /// <summary>Drops the domain and its services; their proxies are told they are lost.</summary>
        public void DestroyServiceDomain(string serviceDomain)
        {
            Dictionary<string, object> services;
            lock (m_domains)
            {
                if (!m_domains.TryGetValue(serviceDomain, out services))
                    return;
                m_domains.Remove(serviceDomain);
            }
            foreach (var service in services.Values)
                ServiceProxy.RaiseServiceLost(service, "The service domain " + serviceDomain + " was destroyed.");
        }
        /// <summary>The location of the service host.</summary>
        public string Location { get; set; }

        /// <summary>Raised when the connection to the host is lost.</summary>
        public event System.EventHandler HostLost;

        /// <summary>The service domains of the host. No service host runs behind this stand-in: the host cannot be reached.</summary>
        public System.Threading.Tasks.Task<System.Collections.Generic.IList<string>> GetServiceDomainsAsync()
        {
            return System.Threading.Tasks.Task.FromException<System.Collections.Generic.IList<string>>(
                new ServiceNotFoundException("No service host can be reached at " + Location + "."));
        }
    }
}
