/*
 * Builds the "more results" label for one category of a QuickSearchTextBox: given a category name,
 * it returns a localized text carrying the number of entries beyond the first four, or null when
 * there is nothing to add. Initialize must supply the textbox before WPF calls Convert, because
 * both counts read from it.
 */
namespace Lantedor.Platform.Windows.Controls.HomePage
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    using Lantedor.Sentinel.Resources;

    /// <summary>
    /// Converter to see how many residual entries exist in the current category.
    /// </summary>
    public class CategoryToCountConverter : IValueConverter
    {
        /// <summary>
        /// The count string.
        /// </summary>
        private static readonly string s_moreResultsString;

        /// <summary>
        /// The instanciated textbox
        /// </summary>
        private QuickSearchTextBox m_textbox;

        static CategoryToCountConverter()
        {
            // Loaded once for the type; it is a format string whose placeholder {0} receives the
            // surplus count computed in Convert.
            s_moreResultsString = TLanguage.GetString(9784);
        }

        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // A null category yields no label.
                return null;
            }

            string category = (string)value;
            // Results is matched on Category while AllResults below is matched on Key, and the
            // label only appears when this category has four or fewer items in Results.
            if (m_textbox.Results.Count(item => item.Category == category) <= 4)
            {
                int count = m_textbox.AllResults.Count(item => item.Key == category);
                if (count > 4)
                {
                    // Example: 7 entries in AllResults for the category gives count 7, so the
                    // label receives 3.
                    return string.Format(s_moreResultsString, count - 4);
                }
            }

            return null;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize(QuickSearchTextBox textbox)
        {
            // Must run before Convert, which dereferences m_textbox without a null check.
            m_textbox = textbox;
        }
    }
}
