// Stand-in for the host platform's outcomes of a licence validation (Lantedor.Synergis.Common.Interfaces.License.LicenseValidationEnum).
namespace Lantedor.Synergis.Common.Interfaces.License
{
    public enum LicenseValidationEnum
    {
        Invalid,
        Valid,
        Expired,
        Success,
        InvalidLicense,
        UnsupportedVersion,
    }
}
