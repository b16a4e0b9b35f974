/*
 * Checks that CryptographyHelper ties encrypted credentials to the machine identity it gets from
 * IComputerManager. The stub computer manager returns a fixed SID and null for every hardware
 * value, so the SID is the only machine input that differs between the two helpers.
 */
using System.Security.Principal;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using Xunit;

namespace TelroTo.Common.Tests
{
    public class CryptographyHelperTests
    {
        /// <summary>The machine's SID, as the helper asks it from the computer manager.</summary>
        private class Machine : IComputerManager
        {
            private readonly string _sid;

            public Machine(string sid) { _sid = sid; }

            public SecurityIdentifier GetWindowsSecurityIdentifier() => new SecurityIdentifier(_sid);
            public string GetHardwareSerialNumber() => null;
            public string GetMacAddresses() => null;
            public string GetOperatingSystemBitness() => null;
        }

        [Fact]
        public void Credentials_encrypted_on_a_machine_decrypt_there_only()
        {
            var factory = new LogHelperFactory();
            var here = new CryptographyHelper(factory, new Machine("S-1-5-21-1004336348-1177238915-682003330"));
            // The two SIDs differ, so a cipher made by the first helper must not decrypt under the
            // second; the test expects a CryptographicException rather than wrong plain text.
            var elsewhere = new CryptographyHelper(factory, new Machine("S-1-5-21-2000000000-1177238915-682003331"));

            var cipher = here.GetEncryptedString("admin:pass", 16);

            Assert.Equal("admin:pass", here.DecryptCipher(cipher, 16));
            Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => elsewhere.DecryptCipher(cipher, 16));
            // An empty cipher yields null instead of throwing.
            Assert.Null(here.DecryptCipher(string.Empty, 16));
        }

        [Fact]
        public void GetEncryptedString_gives_empty_when_the_cipher_length_does_not_fit_the_sid()
        {
            var helper = new CryptographyHelper(new LogHelperFactory(), new Machine("S-1-5-21-1004336348-1177238915-682003330"));

            // 15 characters are no valid Base64 entropy.
            Assert.Equal(string.Empty, helper.GetEncryptedString("admin:pass", 15));
        }
    }
}
