// Stand-in for the host platform's technologies a home page item belongs to.

namespace Lantedor.Platform.Interfaces.Home
{
    public enum TechnologyType
    {
        Unknown = 0,
    }
}
