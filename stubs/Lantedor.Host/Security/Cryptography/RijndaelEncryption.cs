// Stand-in for the host platform's Rijndael helper (Lantedor.Security.Cryptography.RijndaelEncryption): Rijndael-CBC
// over base64 text, with the key and vector given as base64. A null key or vector is refused.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Lantedor.Security.Cryptography
{
    public class RijndaelEncryption
    {
        private readonly byte[] m_key;
        private readonly byte[] m_vector;

        public RijndaelEncryption(string key, string vector)
        {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            if (vector == null)
                throw new ArgumentNullException(nameof(vector));
            m_key = Convert.FromBase64String(key);
            m_vector = Convert.FromBase64String(vector);
        }

        public string Encrypt(string text)
        {
            using (var rijndael = Rijndael.Create())
            using (var encryptor = rijndael.CreateEncryptor(m_key, m_vector))
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public string Decrypt(string encrypted)
        {
            using (var rijndael = Rijndael.Create())
            using (var decryptor = rijndael.CreateDecryptor(m_key, m_vector))
            {
                var bytes = Convert.FromBase64String(encrypted);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }
    }
}
