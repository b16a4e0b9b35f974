// Stand-in for the host platform's description of a service domain to create: its name, when it loads, its application.
namespace Lantedor.ServiceModel
{
    public class ServiceDomainCreationInfo
    {
        public ServiceDomainCreationInfo(string serviceDomain, LoadingStrategyType loadingStrategy, string applicationName)
        {
            ServiceDomain = serviceDomain;
            LoadingStrategy = loadingStrategy;
            ApplicationName = applicationName;
        }

        public string ServiceDomain { get; }

        public LoadingStrategyType LoadingStrategy { get; }

        public string ApplicationName { get; }
    }
}
