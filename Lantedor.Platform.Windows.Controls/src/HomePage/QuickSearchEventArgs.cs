namespace Lantedor.Platform.Windows.Controls.HomePage
{
    using System;

    /// <summary>
    /// <see cref="EventArgs"/> that contains the quick search/full search string.
    /// </summary>
    public class QuickSearchEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QuickSearchEventArgs"/> class.
        /// </summary>
        public QuickSearchEventArgs(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QuickSearchEventArgs"/> class.
        /// </summary>
        public QuickSearchEventArgs(string text, bool isFullSearch) : this(text)
        {
            // Chains to the text constructor, so Text is set before IsFullSearch; with the
            // one-argument form IsFullSearch stays false.
            IsFullSearch = isFullSearch;
        }

        /// <summary>
        /// Gets a value indicating whether the search is a full search.
        /// </summary>
        public bool IsFullSearch { get; private set; }

        /// <summary>
        /// Gets the text that we are trying to match against.
        /// </summary>
        public string Text { get; private set; }
    }
}
