// Stand-in for the host platform's licence challenge manager. The maker's licence key is not in this tree: no
// challenge can be encrypted.
using System.Security.Cryptography;

namespace Lantedor.Sentinel.Common.License
{
    public static class TChallengeMgr
    {
        /// <summary>This system's licence request challenge, encrypted with the maker's key: none here.</summary>
        public static string GetEncryptedChallenge()
            => throw new CryptographicException("No licence key in this tree: the challenge cannot be encrypted.");
    }
}
