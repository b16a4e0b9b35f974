using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Common.Enumerations;
using System.Windows;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// A class containing configuration properties to display a StringFilter used to filter a numeric annotation field.
    /// </summary>
    internal sealed class NumericAnnotationFieldFilterConfig : StringFilterConfig
    {
        /// <see cref="StringFilterConfig.AllowSpaces" />
        public override bool AllowSpaces
        {
            get
            {
                // Spaces are refused because double parsing of a spaced value would not match the
                // field being filtered.
                return false;
            }
        }

        /// <see cref="StringFilterConfig.IsNumeric" />
        public override bool IsNumeric
        {
            get
            {
                return true;
            }
        }

        /// <see cref="StringFilterConfig.MaxLength" />
        public override int MaxLength
        {
            get
            {
                // Caps the criteria at 32 characters, enough for any double literal typed by a
                // user.
                return 32;
            }
        }

        /// <see cref="StringFilterConfig.TextSearchChangedCallback" />
        public override StringFilter.TextSearchChangedHandler TextSearchChangedCallback
        {
            get
            {
                // Each keystroke revalidates through this callback, so the filter state always
                // follows the latest text.
                return OnTextSearchChangedCallback;
            }
        }

        /// <see cref="StringFilterConfig.GeSearchModeText" />
        public override string GeSearchModeText(StringSearchMode searchMode)
        {
            return null;
        }

        /// <summary>
        /// Callback executed when the criteria is changed.
        /// </summary>
        /// <param name="filter">The filter for which the callback is defined.</param>
        /// <param name="value">The text search criteria.</param>
        private static void OnTextSearchChangedCallback(StringFilter filter, string value)
        {
            double parsedValue;
            // The value is valid only when non-empty and parsable as a double; null, empty and
            // text such as "12a" mark the filter invalid. Parsing uses the current culture, so
            // "1,5" is accepted only where comma is the decimal separator.
            filter.IsStateValid = !string.IsNullOrEmpty(value) && double.TryParse(value, out parsedValue);
        }
    }
}
