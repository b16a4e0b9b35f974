using System.Security.Cryptography;
using System.Text;

namespace TelroTo.Modules.Core.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The SHA-256 of the UTF-8 text, in lower-case hex; null stays null.
        /// </summary>
        public static string ToSha256Hex(this string value)
        {
            if (value == null)
            {
                return null;
            }

            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(value));
                var builder = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                {
                    builder.Append(b.ToString("x2"));
                }
                return builder.ToString();
            }
        }
    }
}
