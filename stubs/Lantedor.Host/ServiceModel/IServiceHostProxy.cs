// Stand-in for the host platform's proxy to a service host.
using System.Threading.Tasks;

namespace Lantedor.ServiceModel
{
    public interface IServiceHostProxy
    {
        Task<bool> ServiceDomainExistsAsync(string serviceDomainUri);
    }
}
