// Stand-in for the host media stack's link to the platform an engine works with (Lantedor.Media.Core.PlatformIntegration.IPlatformAdapter).

namespace Lantedor.Media.Core.PlatformIntegration
{
    public interface IPlatformAdapter
    {
    }
}
