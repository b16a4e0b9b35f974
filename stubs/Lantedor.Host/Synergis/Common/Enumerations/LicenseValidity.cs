// Stand-in for the host platform's validity state of a system licence (Lantedor.Synergis.Common.Enumerations.LicenseValidity).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum LicenseValidity
    {
        NotSet,
        UnKnown,
        Never,
        Valid,
        Expired,
        GracePeriod,
        InternetActivationNeeded,
        AssistedRevocationNeeded
    }
}
