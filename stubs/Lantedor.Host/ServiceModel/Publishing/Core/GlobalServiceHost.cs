// Stand-in for the host platform's process-wide service host (Lantedor.ServiceModel.Publishing.Core): the portal the
// process reaches services through, set by the process that hosts one (none otherwise).
namespace Lantedor.ServiceModel.Publishing.Core
{
    public static class GlobalServiceHost
    {
        public static IServicePortal ServicePortal { get; set; }
    }
}
