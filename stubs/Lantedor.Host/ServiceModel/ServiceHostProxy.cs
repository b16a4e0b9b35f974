// Stand-in for the host platform's client proxy of a server's service host (Lantedor.ServiceModel.ServiceHostProxy).
namespace Lantedor.ServiceModel
{
    public class ServiceHostProxy
    {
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
