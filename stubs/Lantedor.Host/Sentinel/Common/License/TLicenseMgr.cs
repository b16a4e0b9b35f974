// Stand-in for the host platform's licence manager. The maker's licence key is not in this tree: no licence can be
// verified, so every licence is invalid (licence checks stay in force).
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Synergis.Common.Interfaces.License;

namespace Lantedor.Sentinel.Common.License
{
    public static class TLicenseMgr
    {
        /// <summary>Whether the licence's signature holds and it has not expired: never here, as no key verifies it.</summary>
        public static LicenseValidationEnum IsValid(ILicenseObject license) => LicenseValidationEnum.Invalid;

        /// <summary>The licence that the encrypted text holds: none here, as no key decrypts it.</summary>
        public static ILicenseObject DecryptLicense(string encryptedLicense)
        {
            if (string.IsNullOrEmpty(encryptedLicense))
                throw new System.ArgumentException("No licence.", nameof(encryptedLicense));
            throw new System.Security.Cryptography.CryptographicException("No licence key in this tree: the licence cannot be decrypted.");
        }
    }
}
