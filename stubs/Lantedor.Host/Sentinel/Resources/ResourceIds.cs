// Stand-in for the host platform's named resource ids.
namespace Lantedor.Sentinel.Resources
{
    public static class ResourceIds
    {
        public enum ResourceID
        {
            SecurityAudit,
        }
    }
}
