/*
 * Builds a one-level WPF tree of localized summary lines. BuildRoot creates an expanded root item
 * from a resource string. Each BuildChildren call then appends a child whose header is the
 * resource text followed by a colon and, optionally, a value. Every item gets the style passed to
 * the constructor. BuildRoot must run before any BuildChildren call, because Root stays null until
 * then.
 */
using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Windows.Controls.Wizards.Pages
{
    public class CreationSummaryBuilder
    {
        #region Fields

        private Style style;

        #endregion

        #region Properties

        #region Root
        public TreeViewItem Root
        {
            get;
            private set;
        }
        #endregion

        #endregion

        #region Constructor
        public CreationSummaryBuilder(Style style)
        {
            this.style = style;
        }
        #endregion


        #region Public methods

        public void BuildChildren(int resourceKey)
        {
            Root.Items.Add(CreateTreeViewItem(FormatHeader(resourceKey)));
        }

        public void BuildChildren(int resourceKey, object value)
        {
            Root.Items.Add(CreateTreeViewItem(FormatHeader(resourceKey, value)));
        }

        public void BuildRoot(int resourceKey)
        {
            // Calling BuildRoot again replaces Root, so children added to the earlier root are no
            // longer reachable through Root.
            Root = CreateTreeViewItem(TLanguage.GetString(resourceKey));
            Root.IsExpanded = true;
        }

        #endregion

        #region Private Methods

        #region CreateTreeViewItem
        private TreeViewItem CreateTreeViewItem(string header)
        {
            return new TreeViewItem
                       {
                           Style = style,
                           Header = header
                       }; ;
        }
        #endregion

        private string FormatHeader(int resourceKey)
        {
            // The trailing colon with no value marks a header line, such as "Partition:".
            return $"{TLanguage.GetString(resourceKey)}:";
        }

        private string FormatHeader(int resourceKey, object value)
        {
            // The value goes through string interpolation, so value 5 gives "Text: 5" and a null
            // value gives "Text: " with nothing after the space.
            return $"{TLanguage.GetString(resourceKey)}: {value}";
        }

        #endregion

    }
}
