// Stand-in for the host platform's service host of the running process: the services run in-process here.
namespace Lantedor.ServiceModel
{
    public static class GlobalServiceHost
    {
        public static ServiceHostProxy ServiceHostProxy { get; } = new ServiceHostProxy();

        /// <summary>Whether a service domain was created in the process.</summary>
        public static bool IsServiceDomainSet => ServiceHostProxy.HasServiceDomains;
    }
}
