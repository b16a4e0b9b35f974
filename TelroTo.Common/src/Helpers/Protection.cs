/*
 * Provides several separate ways to protect strings: reversible Rijndael encryption with a key
 * derived from a fixed phrase and a fixed IV, returning Base64; salted PBKDF2 password hashes
 * stored as text and checked by recomputing them; an uppercase hex SHA-1 digest; and Windows DPAPI
 * protection through ProtectedData. Encrypt and Decrypt must agree on PASS_PHRASE, VECTOR_BYTES
 * and KEY_SIZE, so changing any of them makes existing ciphertext unreadable. ValidatePassword
 * parses exactly the layout CreateNonDecryptableHash writes, and WindowsUnprotect needs the same
 * scope and entropy that WindowsProtect used.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TelroTo.Common.Helpers
{
    public class Protection
    {
        /// <summary>
        /// ASCII gives one byte per character, so this literal's length is the IV length, which
        /// must equal Rijndael's default 16-byte block.
        /// </summary>
        private static readonly byte[] VECTOR_BYTES = Encoding.ASCII.GetBytes("<INIT_VECTOR_16>");
        /// <summary>
        /// Bits, so KEY_SIZE / 8 requests a 32-byte key.
        /// </summary>
        private const int KEY_SIZE = 256;
        private const string PASS_PHRASE = "<PASS_PHRASE>";
        private const string WINDOWS_PROTECT_ENTROPY = "<WINDOWS_PROTECT_ENTROPY>";

        public static string Encrypt(string plainText)
        {
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            // No salt is given, so the derivation is deterministic and Decrypt derives the same 32
            // key bytes from the same phrase.
            using (PasswordDeriveBytes password = new PasswordDeriveBytes(PASS_PHRASE, null))
            {
                byte[] keyBytes = password.GetBytes(KEY_SIZE / 8);
                using (RijndaelManaged symmetricKey = new RijndaelManaged())
                {
                    // With a constant IV in CBC mode, equal plaintexts always yield equal
                    // ciphertexts. Default padding rounds the output up to the next 16-byte
                    // multiple: 5 bytes become 16 (24 Base64 chars), and 16 bytes become 32.
                    symmetricKey.Mode = CipherMode.CBC;

                    using (ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, VECTOR_BYTES))
                    {
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                                // Writes the padded last block; reading the stream before this
                                // would drop it.
                                cryptoStream.FlushFinalBlock();
                                return Convert.ToBase64String(memoryStream.ToArray());
                            }
                        }
                    }
                }
            }
        }

        public static string Decrypt(string cipherText)
        {
            // Text not produced by Encrypt fails here with a FormatException, or later with a
            // CryptographicException when the padding does not check out.
            var cipherTextBytes = Convert.FromBase64String(cipherText);

            using (PasswordDeriveBytes password = new PasswordDeriveBytes(PASS_PHRASE, null))
            {
                byte[] keyBytes = password.GetBytes(KEY_SIZE / 8);
                using (RijndaelManaged symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.Mode = CipherMode.CBC;

                    using (ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, VECTOR_BYTES))
                    {
                        using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
                        {
                            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                            {
                                // Ciphertext length is never smaller than the plaintext because
                                // padding only adds bytes, so this buffer is large enough;
                                // decryptedByteCount trims the unused tail.
                                var plainTextBytes = new byte[cipherTextBytes.Length];
                                int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                                return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                            }
                        }
                    }
                }
            }
        }

        #region PBKDF2

        public const int SALT_BYTE_SIZE = 24;
        public const int HASH_BYTE_SIZE = 24;
        public const int PBKDF2_ITERATIONS = 10000;

        /// <summary>
        /// Positions of the three colon-separated fields in a stored hash.
        /// </summary>
        public const int ITERATION_INDEX = 0;
        public const int SALT_INDEX = 1;
        public const int PBKDF2_INDEX = 2;

        /// <summary>
        /// Creates a non-decryptable hash of the password using PBKDF2.
        /// </summary>
        /// <param name="password">Password to hash</param>
        public static string CreateNonDecryptableHash(string password)
        {
            // Generate a random salt
            RNGCryptoServiceProvider csprng = new RNGCryptoServiceProvider();
            byte[] salt = new byte[SALT_BYTE_SIZE];
            csprng.GetBytes(salt);

            // Hash the password and encode the parameters
            byte[] hash = PBKDF2(password, salt, PBKDF2_ITERATIONS, HASH_BYTE_SIZE);
            // Produces, for example, "10000:" then 32 Base64 chars of salt, ":", and 32 chars of
            // hash, since 24 bytes encode to 32 characters.
            return PBKDF2_ITERATIONS + ":" +
                Convert.ToBase64String(salt) + ":" +
                Convert.ToBase64String(hash);
        }

        /// <summary>
        /// Validates a password given a hash of the correct one.
        /// </summary>
        /// <param name="password">Password to verify</param>
        /// <param name="correctHash">A hash of the correct password</param>
        public static bool ValidatePassword(string password, string correctHash)
        {
            // Extract the parameters from the hash
            char[] delimiter = { ':' };
            // A stored hash with fewer than three fields throws IndexOutOfRangeException. Because
            // the iteration count is read back from the string, hashes written with a different
            // PBKDF2_ITERATIONS still validate.
            var split = correctHash.Split(delimiter);
            int iterations = int.Parse(split[ITERATION_INDEX]);
            byte[] salt = Convert.FromBase64String(split[SALT_INDEX]);
            byte[] hash = Convert.FromBase64String(split[PBKDF2_INDEX]);

            // Deriving exactly hash.Length bytes makes the comparison length match the stored
            // hash.
            byte[] testHash = PBKDF2(password, salt, iterations, hash.Length);
            return ValidateHMACSHA256(hash, testHash);
        }

        #endregion

        #region HMACSHA256

        public static byte[] HMACSHA256(byte[] message, byte[] key)
        {
            HMACSHA256 hmac = new HMACSHA256(key);
            return hmac.ComputeHash(message);
        }

        /// <summary>
        /// This technique uses two HMAC keys. This is used to prevent timing attacks from aborting the validation process prematurely when comparing both sets of bytes
        /// </summary>
        /// <param name="value1">The first set of bytes to compare.</param>
        /// <param name="value2">The second set of bytes to compare.</param>
        /// <remarks>Source : https://crackstation.net/hashing-security.htm#properhashing</remarks>
        private static bool ValidateHMACSHA256(byte[] value1, byte[] value2)
        {
            byte[] key;
            using (RandomNumberGenerator generator = RandomNumberGenerator.Create())
            {
                // A fresh random key per call; both inputs go through the same key, so equal
                // inputs still give equal MACs.
                key = new byte[32];
                generator.GetBytes(key);
            }
            using (HMACSHA256 hmacsha256 = new HMACSHA256(key))
            {
                value1 = hmacsha256.ComputeHash(value1);
                value2 = hmacsha256.ComputeHash(value2);
            }
            return SlowEquals(value1, value2);
        }
        
        //Same as checking if a == b, except it tries to avoid early-opt such as timing attacks. So no break
        private static bool SlowEquals(byte[] a, byte[] b)
        {
            // Any length mismatch makes diff nonzero from the start. The loop then visits every
            // byte of the shorter array with no early exit, so running time does not depend on
            // where the first difference lies.
            uint diff = (uint)(a.Length ^ b.Length);
            for (int i = 0; i < a.Length && i < b.Length; i++)
                diff |= (uint)(a[i] ^ b[i]);
            return diff == 0;
        }

        #endregion

        #region SHA1

        /// <summary>
        /// SHA-1 yields 20 bytes, so the result is 40 uppercase hex characters.
        /// </summary>
        public static string GetShaHashString(string inputString)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in GetShaByteString(inputString))
                sb.Append(b.ToString("X2"));

            return sb.ToString();
        }

        #endregion

        #region WindowsProtect

        public static string WindowsProtect(string clearText, DataProtectionScope scope, string optionalEntropy = WINDOWS_PROTECT_ENTROPY)
        {
            // Empty strings are rejected as well as null.
            if (string.IsNullOrEmpty(clearText))
            {
                throw new ArgumentNullException(clearText);
            }

            byte[] decryptedValue = Encoding.UTF8.GetBytes(clearText);
            // Passing an empty entropy means no entropy at all; omitting the argument uses the
            // class constant instead.
            byte[] entropyValue = string.IsNullOrEmpty(optionalEntropy) ? null : Encoding.UTF8.GetBytes(optionalEntropy);

            // CurrentUser scope restricts unprotection to the same Windows user; LocalMachine
            // allows any user on the same machine.
            byte[] encryptedValue = System.Security.Cryptography.ProtectedData.Protect(decryptedValue, entropyValue, scope);
            return Convert.ToBase64String(encryptedValue);
        }

        public static string WindowsUnprotect(string encryptedText, DataProtectionScope scope, string optionalEntropy = WINDOWS_PROTECT_ENTROPY)
        {
            if (string.IsNullOrEmpty(encryptedText))
            {
                throw new ArgumentNullException(encryptedText);
            }

            byte[] encryptedValueBytes = Convert.FromBase64String(encryptedText);
            byte[] entropyValue = string.IsNullOrEmpty(optionalEntropy) ? null : Encoding.UTF8.GetBytes(optionalEntropy);
            // Throws CryptographicException if the scope or entropy differs from the values used
            // to protect the data.
            byte[] bytes = System.Security.Cryptography.ProtectedData.Unprotect(encryptedValueBytes, entropyValue, scope);
            return Encoding.UTF8.GetString(bytes);
        }

        #endregion

        #region Private methods

        private static byte[] PBKDF2(string password, byte[] salt, int iterations, int outputBytes)
        {
            // The iteration count must be set before GetBytes to take effect; the constructor's
            // default count would otherwise be used.
            Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(password, salt);
            pbkdf2.IterationCount = iterations;
            return pbkdf2.GetBytes(outputBytes);
        }

        private static byte[] GetShaByteString(string str)
        {
            var sha = SHA1.Create();
            var valueBytes = Encoding.UTF8.GetBytes(str);
            return sha.ComputeHash(valueBytes);
        }

        #endregion
    }
}
