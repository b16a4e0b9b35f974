namespace Lantedor.Platform.Windows.Controls.Search
{
    using Lantedor.Synergis.Common.Enumerations;

    /// <summary>
    /// This class describes general purposes search parameter
    /// </summary>
    public sealed class SearchParameters
    {
        /// <summary>
        /// The result count of the search
        /// </summary>
        public int PageSize { get; set; }

        /// <summary>
        /// Gets or sets the search mode.
        /// </summary>
        /// <value>The search mode.</value>
        public StringSearchMode SearchMode { get; set; }

        /// <summary>
        /// Default constructor for the SearchParameters
        /// </summary>
        public SearchParameters()
        {
            // Defaults are 50 results per page and matching from the start of the string.
            PageSize = 50;
            SearchMode = StringSearchMode.Start;
        }
    }
}
