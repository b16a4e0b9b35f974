// Stand-in for the host platform's file name helpers (Lantedor.IO).
using System.IO;
using System.Linq;
using System.Text;

namespace Lantedor.IO
{
    public static class PathExtensions
    {
        /// <summary>The text with each character that can't be in a file name replaced, then trimmed when asked.</summary>
        public static string SanitizeFileName(this string fileName, string replacement, bool trim)
        {
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' }).ToArray();
            var builder = new StringBuilder();
            foreach (char c in fileName ?? string.Empty)
            {
                if (invalid.Contains(c) || char.IsControl(c))
                    builder.Append(replacement);
                else
                    builder.Append(c);
            }
            var result = builder.ToString();
            return trim ? result.Trim() : result;
        }
    }
}
