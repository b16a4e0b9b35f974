// Stand-in for the host platform's AES helper (Lantedor.Security.Cryptography.AesEncryptor): AES-CBC over base64
// text with a given vector and key. The platform's built-in default key is not known here: Default takes its key
// (base64, 32 bytes) and vector (base64, 16 bytes) from the LANTEDOR_AES_KEY and LANTEDOR_AES_VECTOR environment
// variables, else ones made once per process, so its text reads back only in the process that wrote it.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lantedor.Security.Cryptography
{
    public class AesEncryptor
    {
        private static readonly Lazy<AesEncryptor> s_default = new Lazy<AesEncryptor>(
            () => new AesEncryptor(DefaultBytes("LANTEDOR_AES_VECTOR", 16), DefaultBytes("LANTEDOR_AES_KEY", 32)));
        private readonly byte[] m_vector;
        private readonly byte[] m_key;

        public AesEncryptor(byte[] vector, byte[] key)
        {
            m_vector = vector;
            m_key = key;
        }

        public static AesEncryptor Default => s_default.Value;

        public string Decrypt(string cipherText)
        {
            var cipher = Convert.FromBase64String(cipherText);
            using (var aes = Aes.Create())
            using (var decryptor = aes.CreateDecryptor(m_key, m_vector))
            {
                var plain = decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }

        public string Encrypt(string plainText)
        {
            var plain = Encoding.UTF8.GetBytes(plainText);
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(m_key, m_vector))
            {
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        private static byte[] DefaultBytes(string variable, int length)
        {
            var configured = Environment.GetEnvironmentVariable(variable);
            if (!string.IsNullOrEmpty(configured))
                return Convert.FromBase64String(configured);
            var bytes = new byte[length];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(bytes);
            return bytes;
        }
    }
}
