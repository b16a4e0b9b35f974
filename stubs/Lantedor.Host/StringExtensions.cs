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

        /// <summary>
        /// The plate and its variants where up to <paramref name="maxSubstitutions"/> characters are replaced by another
        /// character of the same similar-character group (the host's setting
        /// <see cref="Lantedor.Synergis.Configuration.ApplicationSettings.Reporting.Settings.SimilarCharacterGroups"/>;
        /// none by default, so only the plate itself), each between <paramref name="prefix"/> and <paramref name="suffix"/>.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<string> BuildSubstitutedValues(this string plate, int maxSubstitutions, string prefix, string suffix)
        {
            string[] groups = Lantedor.Synergis.Configuration.ApplicationSettings.Reporting.Settings.SimilarCharacterGroups ?? new string[0];
            var variants = new System.Collections.Generic.List<string> { plate };
            var seen = new System.Collections.Generic.HashSet<string> { plate };
            var current = new System.Collections.Generic.List<string> { plate };
            for (int round = 0; round < maxSubstitutions && current.Count > 0; round++)
            {
                var next = new System.Collections.Generic.List<string>();
                foreach (string text in current)
                {
                    for (int i = 0; i < text.Length; i++)
                    {
                        foreach (string group in groups)
                        {
                            if (group == null || group.IndexOf(text[i]) < 0)
                                continue;
                            foreach (char similar in group)
                            {
                                string variant = text.Substring(0, i) + similar + text.Substring(i + 1);
                                if (similar != text[i] && seen.Add(variant))
                                {
                                    variants.Add(variant);
                                    next.Add(variant);
                                }
                            }
                        }
                    }
                }
                current = next;
            }
            foreach (string variant in variants)
                yield return prefix + variant + suffix;
        }
    }
}
