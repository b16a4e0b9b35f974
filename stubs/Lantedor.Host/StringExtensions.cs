// Stand-in for the host platform's string helpers (extension methods in namespace Lantedor).
using System.Globalization;

namespace Lantedor
{
    public static class StringExtensions
    {
        /// <summary>string.Format with this text as the format, in the current culture.</summary>
        public static string Format(this string format, params object[] args)
            => string.Format(CultureInfo.CurrentCulture, format, args);

        /// <summary>string.IsNullOrEmpty as an extension.</summary>
        public static bool IsNullOrEmpty(this string text) => string.IsNullOrEmpty(text);
    }
}
