// Stand-in for the host platform's answer of the Directory to a licence validation request.
using Lantedor.Synergis.Common.Interfaces.License;

namespace Lantedor.Platform.Interfaces.Role.DirectoryFailover
{
    public class ValidateLicenseResponse
    {
        public LicenseValidationEnum Result { get; set; }
    }
}
