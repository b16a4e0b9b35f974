// Stand-in for the host platform's string helpers (extension methods in namespace Lantedor).
using System.Globalization;

namespace Lantedor
{
    public static class StringExtensions
    {
        /// <summary>string.Format with this text as the format, in the current culture.</summary>
        public static string Format(this string format, params object[] args)
            => string.Format(CultureInfo.CurrentCulture, format, args);

        /// <summary>Whether <paramref name="value"/> occurs in this text under <paramref name="comparison"/> (the .NET Core overload).</summary>
        public static bool Contains(this string text, string value, System.StringComparison comparison)
            => text.IndexOf(value, comparison) >= 0;

        /// <summary>string.IsNullOrEmpty as an extension.</summary>
        public static bool IsNullOrEmpty(this string text) => string.IsNullOrEmpty(text);

        /// <summary>The text cut to at most maxLength characters (null stays null).</summary>
        public static string Truncate(this string text, int maxLength)
            => text == null || text.Length <= maxLength ? text : text.Substring(0, maxLength);

        /// <summary>Whether both texts are equal when case is ignored (ordinal comparison).</summary>
        public static bool EqualsIgnoreCase(this string text, string other) => string.Equals(text, other, System.StringComparison.OrdinalIgnoreCase);
    }
}
