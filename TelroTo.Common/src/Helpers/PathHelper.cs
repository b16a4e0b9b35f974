/*
 * Replaces characters that the runtime reports as invalid in file names, paths, or either, with a
 * caller-chosen string. The static constructor builds every regex once, and each public method
 * just picks one and calls Replace; the char overloads forward to the string ones.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace TelroTo.Common.Helpers
{
    public static class PathHelper
    {
        /// <summary>
        /// Each WithoutSpaces variant also matches any whitespace, so tabs and newlines are
        /// replaced along with spaces.
        /// </summary>
        private static readonly Regex FilenameEscaperWithoutSpaces;
        private static readonly Regex FilenameEscaperWithSpaces;
        private static readonly Regex FilepathEscaperWithoutSpaces;
        private static readonly Regex FilepathEscaperWithSpaces;
        private static readonly Regex AllEscaperWithoutSpaces;
        private static readonly Regex AllEscaperWithSpaces;

        static PathHelper()
        {
            // Escaping keeps regex metacharacters among the invalid characters literal inside the
            // bracket class.
            var invalidFilenameChars = Regex.Escape(new string(Path.GetInvalidFileNameChars()));
            FilenameEscaperWithoutSpaces = new Regex("[" + invalidFilenameChars + "]|\\s");
            FilenameEscaperWithSpaces = new Regex("[" + invalidFilenameChars + "]");

            var invalidFilepathChars = Regex.Escape(new string(Path.GetInvalidPathChars()));
            FilepathEscaperWithoutSpaces = new Regex("[" + invalidFilepathChars + "]|\\s");
            FilepathEscaperWithSpaces = new Regex("[" + invalidFilepathChars + "]");

            // The union of both lists; Distinct drops characters that appear in both.
            var invalidAllChars = Regex.Escape(new string(Path.GetInvalidPathChars().Concat(Path.GetInvalidFileNameChars()).Distinct().ToArray<char>()));
            AllEscaperWithoutSpaces = new Regex("[" + invalidAllChars + "]|\\s");
            AllEscaperWithSpaces = new Regex("[" + invalidAllChars + "]");
        }

        public static string SanitizeFileName(string toSanitize, char replaceChar)
        {
            // Forwards with allowSpaces left at its default of true, so whitespace is kept.
            return PathHelper.SanitizeFileName(toSanitize, replaceChar.ToString(CultureInfo.InvariantCulture));
        }

        public static string SanitizeFileName(string toSanitize, string replacement, bool allowSpaces = true)
        {
            // Each matched character becomes the whole replacement, e.g. "a/b c" with "_" and
            // allowSpaces false gives "a_b_c". The replacement is a regex substitution string, so
            // "$" sequences in it are interpreted.
            return (allowSpaces ? FilenameEscaperWithSpaces : FilenameEscaperWithoutSpaces).Replace(toSanitize, replacement);
        }

        public static string SanitizeFilePath(string toSanitize, char replaceChar)
        {
            return PathHelper.SanitizeFilePath(toSanitize, replaceChar.ToString(CultureInfo.InvariantCulture));
        }

        public static string SanitizeFilePath(string toSanitize, string replacement, bool allowSpaces = true)
        {
            return (allowSpaces ? FilepathEscaperWithSpaces : FilepathEscaperWithoutSpaces).Replace(toSanitize, replacement);
        }

        public static string SanitizeAll(string toSanitize, char replaceChar)
        {
            return PathHelper.SanitizeAll(toSanitize, replaceChar.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The widest check, matching anything invalid in either a name or a path.
        /// </summary>
        public static string SanitizeAll(string toSanitize, string replacement, bool allowSpaces = true)
        {
            return (allowSpaces ? AllEscaperWithSpaces : AllEscaperWithoutSpaces).Replace(toSanitize, replacement);
        }
    }
}
