using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Common.Helpers
{
    /// <summary>
    /// Binds protected credentials to this machine: the local machine scope plus an entropy taken
    /// from the machine's Windows SID, so both methods must be given the same
    /// numberOfCharactersForCipher.
    /// </summary>
    public class CryptographyHelper : ICryptographyHelper
    {
        private readonly IComputerManager _computerManager;
        private readonly ILoggerHelper _logger;


        public CryptographyHelper(ILogHelperFactory logHelperFactory, IComputerManager computerManager)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(CryptographyHelper));
            _computerManager = computerManager;
        }

        /// <summary>
        /// Decrypt cipher using Windows SID
        /// </summary>
        public string DecryptCipher(string cipher, int numberOfCharactersForCipher)
        {
            // Only the exact empty string maps to null; a null cipher goes on to
            // Convert.FromBase64String, which throws for null.
            if (cipher == string.Empty)
            {
                return null;
            }

            var credentialsAsBytes = Convert.FromBase64String(cipher);

            var machineId = _computerManager.GetWindowsSecurityIdentifier().Value;

            // The entropy must match the one used when encrypting, so the SID and the character
            // count must both be the same as at encryption time.
            var entropyBytes = Convert.FromBase64String(GetFormattedSid(machineId, numberOfCharactersForCipher));

            // Throws a CryptographicException when the data was protected on another machine or
            // with different entropy; it is not caught here.
            var result = ProtectedData.Unprotect(credentialsAsBytes, entropyBytes, DataProtectionScope.LocalMachine);

            return Encoding.Unicode.GetString(result);
        }

        /// <summary>
        /// Encryption receives a credentials string and determines the machine ID using Windows Identity.
        /// Using the last numberOfCharactersForCipher characters from the machine ID, arranging it as a Base64 String, and using it as an entropy,
        /// we perform a Data Protection over the submitted string. This means that only software running on 
        /// the same machine that encrypted the string can decrypt it. This method returns a Base64 encoded string representing the encrypted value.
        /// </summary>
        /// <returns>Base64 encoded string</returns>
        public string GetEncryptedString(string credentials, int numberOfCharactersForCipher)
        {
            // Any failure, including a SID too short for the requested count, is logged and turns
            // into an empty string, which DecryptCipher in turn maps to null.
            try
            {
                var credentialsAsBytes = Encoding.Unicode.GetBytes(credentials);

                var machineId = _computerManager.GetWindowsSecurityIdentifier().Value;

                var entropyBytes = Convert.FromBase64String(GetFormattedSid(machineId, numberOfCharactersForCipher));

                return Convert.ToBase64String(ProtectedData.Protect(credentialsAsBytes, entropyBytes,
                        DataProtectionScope.LocalMachine));
            }
            catch (Exception e)

            {
                _logger.TraceError(e,CommonResources.STE_FAILURE_ENCRYPTING_SC_REST_CREDENTIALS);
                return string.Empty;
            }
        }


        /// <summary>
        /// The result is fed to Convert.FromBase64String, so its length must be a multiple of four
        /// and every character must be valid Base64; '-' is not, which is why it becomes '+'.
        /// </summary>
        private string GetFormattedSid(string sid, int numberOfCharactersForCipher)
        {
            //Normalize SID for ProtectedData to calculate a proper entropy base: the last numberOfCharactersForCipher characters are taken.
            return sid.Replace('-', '+').Substring(sid.Length - numberOfCharactersForCipher);
        }
    }
}
