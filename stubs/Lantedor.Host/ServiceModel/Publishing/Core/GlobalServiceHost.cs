// Stand-in for the host platform's process-wide service host (Lantedor.ServiceModel.Publishing.Core): the portal the
// process reaches services through, set by the process that hosts one (none otherwise), and the process's own host,
// whose service domains and services run in-process here.
namespace Lantedor.ServiceModel.Publishing.Core
{
    public static class GlobalServiceHost
    {
        public static IServicePortal ServicePortal { get; set; }

        public static ServiceHostProxy ServiceHostProxy { get; } = new ServiceHostProxy();

        /// <summary>Whether a service domain was created in the process.</summary>
        public static bool IsServiceDomainSet => ServiceHostProxy.HasServiceDomains;
    }
}
