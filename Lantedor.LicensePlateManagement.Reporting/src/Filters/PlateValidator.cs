namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Controls;
    using Lantedor.Matcher;
    using Lantedor.Matcher.Text.Encoding;

    /// <summary>
    /// This class validates if a text is valid in the character set of ANPR for LPR reports and searches.
    /// </summary>
    public class PlateValidator : ValidationRule
    {
        /// <summary>
        /// Each symbol group lists both the ASCII form and the Arabic form, so Arabic-script input
        /// is split and wildcarded the same way.
        /// </summary>
        private static readonly char[] Asterisks = { '*' };
        private static readonly char[] Commas = { ',', '،' };
        private static readonly char[] LineSeparators = { '\r', '\n' };
        private static readonly char[] QuestionMarks = { '?', '؟' };
        private static readonly char[] Semicolons = { ';', '؛' };
        private static readonly List<char> Separators = new List<char>();
        private static readonly List<char> Wildcards = new List<char>();

        /// <summary>
        /// Initializes static members of the <see cref="PlateValidator"/> class.
        /// </summary>
        static PlateValidator()
        {
            Separators.AddRange(Commas);
            Separators.AddRange(Semicolons);
            Separators.AddRange(LineSeparators);

            Wildcards.AddRange(QuestionMarks);
            Wildcards.AddRange(Asterisks);
        }

        /// <summary>
        /// Split the string using the supported list separators for plates.
        /// </summary>
        public static string[] SplitPlateListOnValidSeparators(string listToSplit)
        {
            // Null input gives an empty array. Surrounding whitespace is trimmed and empty entries
            // between separators are dropped, so "AB1,,CD2;" gives two plates.
            return listToSplit?.Trim().Split(Separators.ToArray(), StringSplitOptions.RemoveEmptyEntries) ?? Array.Empty<string>();
        }

        /// <summary>
        /// Verifies if a text is valid in the ANPR character set.
        /// </summary>
        /// <param name="text">The text to check.</param>
        /// <returns>True if valid; False otherwise.</returns>
        public static bool IsValid(string text)
        {
            if (text == null)
            {
                // Null is treated as valid, matching an empty field.
                return true;
            }

            // Every plate in the list must pass; an all-separator or empty string gives no entries
            // and so is valid.
            return SplitPlateListOnValidSeparators(text).All(IsValueValidForAlphanumeric);
        }

        /// <summary>
        /// Verifies if a text is valid in the ANPR character set.
        /// </summary>
        /// <param name="value">The text to check.</param>
        /// <param name="cultureInfo">Culture language.</param>
        /// <returns></returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            return new ValidationResult(IsValid(value?.ToString()), "Invalid character.");
        }

        /// <summary>
        /// Verifies if the characters are valid in the ANPR character set.
        /// </summary>
        /// <param name="text">The text to check.</param>
        /// <returns></returns>
        private static bool IsValueValidForAlphanumeric(string text)
        {
            var replacedWithRightSymbol = text;
            foreach (var questionMark in QuestionMarks)
            {
                // The character set is detected on a copy whose question marks become '*', so the
                // wildcards do not affect detection. The check below still runs on the original
                // text.
                replacedWithRightSymbol = replacedWithRightSymbol.Replace(questionMark, '*');
            }

            var languageId = AnsiToUnicodeConverter.GetUnambiguousCharacterSet(replacedWithRightSymbol); //checks the language used.
            // Each character must be in the detected set or be a combining mark, a separator or a
            // wildcard.
            return text.All(c => AnsiToUnicodeConverter.Contains(c, languageId) ||
                                 char.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark ||
                                 Separators.Contains(c) ||
                                 Wildcards.Contains(c));
        }
    }
}
