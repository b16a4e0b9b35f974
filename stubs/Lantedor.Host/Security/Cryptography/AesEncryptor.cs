// Stand-in for the host platform's AES text encryptor (the platform's own key is not here). Text is encrypted with
// AES-256-CBC under the key given, a fresh IV in front of the cipher text, all base64. Default takes its key
// (base64, 32 bytes) from the LANTEDOR_AES_KEY environment variable, else a key made once per process.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Lantedor.Security.Cryptography
{
    public class AesEncryptor
    {
        private static readonly Lazy<AesEncryptor> s_default = new Lazy<AesEncryptor>(() => new AesEncryptor(DefaultKey()));
        private readonly byte[] m_key;

        public AesEncryptor(byte[] key)
        {
            Guard.ArgumentNotNull(key, nameof(key));
            m_key = (byte[])key.Clone();
        }

        public static AesEncryptor Default => s_default.Value;

        public string Encrypt(string plainText)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = m_key;
                aes.GenerateIV();
                using (var output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        var bytes = Encoding.UTF8.GetBytes(plainText);
                        crypto.Write(bytes, 0, bytes.Length);
                    }
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        public string Decrypt(string cipherText)
        {
            var data = Convert.FromBase64String(cipherText);
            using (var aes = Aes.Create())
            {
                aes.Key = m_key;
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var input = new MemoryStream(data, iv.Length, data.Length - iv.Length))
                using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private static byte[] DefaultKey()
        {
            var configured = Environment.GetEnvironmentVariable("LANTEDOR_AES_KEY");
            if (!string.IsNullOrEmpty(configured))
                return Convert.FromBase64String(configured);
            var key = new byte[32];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(key);
            return key;
        }
    }
}
