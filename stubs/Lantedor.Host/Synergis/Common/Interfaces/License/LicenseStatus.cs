// Stand-in for the host platform's licence status as the licence server reports it (Lantedor.Synergis.Common.Interfaces.License.LicenseStatus).
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.License
{
    public class LicenseStatus
    {
        public LicenseStatus(LicenseValidity licenseValidity, string statusResponse)
        {
            LicenseValidity = licenseValidity;
            StatusResponse = statusResponse;
        }

        /// <summary>The validity the server gave the licence.</summary>
        public LicenseValidity LicenseValidity { get; }

        /// <summary>The server's text for that status (empty when it sent none).</summary>
        public string StatusResponse { get; }
    }
}
