// Stand-in for the host platform's image catalogue (product brand images). The host's images are not in this tree.
namespace Lantedor.Sentinel.Common.Enumerations.Images
{
    public enum BrandImage
    {
        AutoVu,
        Omnicast,
        PlanManager,
        SecurityCenter,
        Synergis,
    }
}
