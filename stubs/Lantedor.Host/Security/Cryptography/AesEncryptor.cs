// Stand-in for the host platform's AES helper (Lantedor.Security.Cryptography.AesEncryptor): AES-CBC
// over base64 text with a given vector and key. The platform's built-in default key is not known
// here, so Default has none and refuses to decrypt.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lantedor.Security.Cryptography
{
    public class AesEncryptor
    {
        private readonly byte[] m_vector;
        private readonly byte[] m_key;

        public AesEncryptor(byte[] vector, byte[] key)
        {
            m_vector = vector;
            m_key = key;
        }

        public static AesEncryptor Default { get; } = new AesEncryptor(null, null);

        public string Decrypt(string cipherText)
        {
            if (m_key == null || m_vector == null)
                throw new InvalidOperationException("No default key is available in this stand-in.");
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
            if (m_key == null || m_vector == null)
                throw new InvalidOperationException("No default key is available in this stand-in.");
            var plain = Encoding.UTF8.GetBytes(plainText);
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(m_key, m_vector))
            {
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }
    }
}
