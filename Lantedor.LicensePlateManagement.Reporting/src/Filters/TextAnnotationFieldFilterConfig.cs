using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Synergis.Common.Enumerations;
using System.Windows;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// A class containing configuration properties to display a StringFilter used to filter a text annotation field.
    /// </summary>
    internal sealed class TextAnnotationFieldFilterConfig : StringFilterConfig
    {
        /// <see cref="StringFilterConfig.TextSearchChangedCallback" />
        public override StringFilter.TextSearchChangedHandler TextSearchChangedCallback
        {
            get
            {
                // Returns the validator so every change to the search text re-evaluates
                // IsStateValid.
                return OnTextSearchChangedCallback;
            }
        }

        /// <see cref="StringFilterConfig.GeSearchModeText" />
        public override string GeSearchModeText(StringSearchMode searchMode)
        {
            // Returning null for every mode leaves the filter without mode-specific text.
            return null;
        }

        /// <summary>
        /// Callback executed when the criteria is changed.
        /// </summary>
        /// <param name="filter">The filter for which the callback is defined.</param>
        /// <param name="value">The text search criteria.</param>
        private static void OnTextSearchChangedCallback(StringFilter filter, string value)
        {
            // Any non-empty text is valid, including whitespace only; null or empty marks the
            // filter invalid.
            filter.IsStateValid = !string.IsNullOrEmpty(value);
        }
    }
}
