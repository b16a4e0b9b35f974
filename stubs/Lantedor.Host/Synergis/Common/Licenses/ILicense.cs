// Stand-in for the host platform's licence of the system. Licence stand-ins answer not licensed.

namespace Lantedor.Synergis.Common.Licenses
{
    public interface ILicense
    {
        /// <summary>The licence option of that id, or null when the licence does not have it.</summary>
        LicenseOption GetLicenseOption(string licenseIdentifier);
    }
}
