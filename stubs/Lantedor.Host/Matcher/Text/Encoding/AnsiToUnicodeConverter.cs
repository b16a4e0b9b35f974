// Stand-in for the host platform's plate character-set helper (ANSI code pages): which code page's alphabet a plate is written in,
// and whether a character is a letter or digit of that alphabet. ASCII letters and digits belong to every code page.
using System.Linq;

namespace Lantedor.Matcher.Text.Encoding
{
    public static class AnsiToUnicodeConverter
    {
        // Code page and the Unicode block of its own letters.
        private static readonly int[][] CodePages =
        {
            new[] { 1252, 0x00C0, 0x00FF },
            new[] { 1251, 0x0400, 0x04FF },
            new[] { 1253, 0x0370, 0x03FF },
            new[] { 1255, 0x0590, 0x05FF },
            new[] { 1256, 0x0600, 0x06FF },
        };

        /// <summary>
        /// The first code page whose alphabet holds every non-ASCII letter and digit of the text (1252 when there is none); 0 when no code page holds them all.
        /// </summary>
        public static int GetUnambiguousCharacterSet(string text)
        {
            var foreign = text.Where(c => c >= 0x80 && char.IsLetterOrDigit(c)).ToList();
            foreach (int[] codePage in CodePages)
            {
                if (foreign.All(c => c >= codePage[1] && c <= codePage[2]))
                {
                    return codePage[0];
                }
            }

            return 0;
        }

        /// <summary>True when the character is an ASCII letter or digit, or a letter or digit of the code page's own alphabet.</summary>
        public static bool Contains(char c, int codePage)
        {
            if (!char.IsLetterOrDigit(c))
            {
                return false;
            }

            if (c < 0x80)
            {
                return true;
            }

            int[] page = CodePages.FirstOrDefault(p => p[0] == codePage);
            return page != null && c >= page[1] && c <= page[2];
        }
    }
}
