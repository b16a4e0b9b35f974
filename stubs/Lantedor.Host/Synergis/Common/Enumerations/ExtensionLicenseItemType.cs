// Stand-in for the host platform's Lantedor.Synergis.Common.Enumerations.ExtensionLicenseItemType
// (licence items a device extension can ask the role about).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ExtensionLicenseItemType
    {
        TalrorixLocalSmcEventTracing,
        IntrusionDetection,
    }
}
