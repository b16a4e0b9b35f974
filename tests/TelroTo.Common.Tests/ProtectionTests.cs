/*
 * Checks Protection's reversible encryption, its salted password hashes with an iteration-count
 * prefix, and Windows data protection keyed by an entropy string.
 */
using System.Security.Cryptography;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using Xunit;

namespace TelroTo.Common.Tests
{
    public class ProtectionTests
    {
        [Fact]
        public void Encrypt_and_Decrypt_round_trip_with_the_pass_phrase()
        {
            // The non-ASCII character checks that the round trip keeps the text intact.
            var cipher = Protection.Encrypt("proxy-pässword");

            Assert.NotEqual("proxy-pässword", cipher);
            Assert.Equal("proxy-pässword", Protection.Decrypt(cipher));
        }

        [Fact]
        public void Password_hash_validates_only_its_own_password()
        {
            var hash = Protection.CreateNonDecryptableHash("secret");

            Assert.StartsWith(Protection.PBKDF2_ITERATIONS + ":", hash);
            // Hashing the same password twice gives different strings, yet each still validates.
            Assert.NotEqual(hash, Protection.CreateNonDecryptableHash("secret"));
            Assert.True(Protection.ValidatePassword("secret", hash));
            // Validation is case-sensitive.
            Assert.False(Protection.ValidatePassword("Secret", hash));
            Assert.True(Protection.ValidatePassword(string.Empty, GlobalConstants.GUS_DEFAULT_BLANK_PASSWORD_HASHED));
        }

        [Fact]
        public void New_password_hashes_take_at_least_ten_thousand_iterations()
        {
            var hash = Protection.CreateNonDecryptableHash("secret");

            // The count is the text before the first colon, for example 10000 for a hash starting
            // "10000:".
            Assert.True(int.Parse(hash.Split(':')[0]) >= 10000);
        }

        [Fact]
        public void WindowsProtect_round_trips_and_needs_the_same_entropy()
        {
            var protectedText = Protection.WindowsProtect("user:pass", DataProtectionScope.CurrentUser, "entropy-a");

            Assert.Equal("user:pass", Protection.WindowsUnprotect(protectedText, DataProtectionScope.CurrentUser, "entropy-a"));
            // A different entropy string must fail with a CryptographicException rather than
            // return some other text.
            Assert.ThrowsAny<CryptographicException>(() => Protection.WindowsUnprotect(protectedText, DataProtectionScope.CurrentUser, "entropy-b"));
        }
    }
}
