// Stand-in for the host platform's service portal (creates services in service domains and proxies to them).
namespace Lantedor.ServiceModel
{
    public interface IServicePortal
    {
        ServiceDomainProxy CreateServiceDomainProxy(string serviceDomainUri);

        IServiceHostProxy CreateServiceHostProxy(string serviceHostUri);

        T CreateServiceProxy<T>(string serviceUri) where T : class;
    }
}
