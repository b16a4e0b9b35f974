// Stand-in for the host's Lantedor.LicensePlateManagement.Common.Enumerations.HitType (the kinds of hit the host stores with a hit).
namespace Lantedor.LicensePlateManagement.Common.Enumerations
{
    public enum HitType
    {
        ListMatch,
        HotListHit,
        PermitEnforced,
        Allowed,
    }
}
