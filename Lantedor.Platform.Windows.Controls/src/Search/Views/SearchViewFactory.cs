using Lantedor.Platform.Windows.Controls.Search.Providers;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.Fields;
using Lantedor.Windows.Controls;
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Search.Views
{
    /// <summary>
    /// Factory that returns a set of DataTemplates corresponding to the required EntityType(s)
    /// </summary>
    public class SearchViewFactory
    {
        /// <summary>
        /// Retrieve the search Result view based on the provider
        /// </summary>
        public static SearchResultViewBase GetView(SearchProviderBase searchProvider)
        {
            SearchResultViewBase searchResultView = new DefaultSearchResultView(searchProvider);
            return searchResultView;
        }
    }

    /// <summary>
    /// Main implementation for an entity search result view.
    /// If there is a need for specialization, user can always derive this class:
    /// <code>
    /// 		class MyEntitySearchResultView: SearchResultView&lt;EntitySearchProvider&gt; {/* ... */ }
    /// </code>
    /// </summary>
    /// <typeparam name="TSearchProvider">Search provider service to connect to the view.</typeparam>
    public class SearchResultView<TSearchProvider> : SearchResultViewBase
        where TSearchProvider : SearchProviderBase
    {
        /// <summary>
        ///   <para>
        ///     Initializes a new instance of the <see cref="SearchResultView{TSearchProvider}" /> using the given search
        ///     provider.
        ///   </para>
        /// </summary>
        /// <param name="searchProvider">Search provider service to connect to the view.</param>
        public SearchResultView(TSearchProvider searchProvider)
        {
            SearchProvider = searchProvider;
        }
    }

    /// <summary>
    /// A basic search result view implementation.
    /// </summary>
    public sealed class DefaultSearchResultView : SearchResultView<SearchProviderBase>
    {
        /// <param name="searchProvider">Search provider service to connect to the view.</param>
        public DefaultSearchResultView(SearchProviderBase searchProvider)
            : base(searchProvider)
        {
        }
    }

    /// <summary>
    /// Base class for all entity search result views.
    /// This is a generic GridView supporting different data templates and on
    /// the fly column generation based on its search provider setting.
    /// </summary>
    public abstract class SearchResultViewBase : GridView
    {
        /// <summary>
        /// Gets or sets the search service provider.
        /// </summary>
        protected SearchProviderBase SearchProvider { get; set; }

        /// <summary>
        /// Builds the view using its search service information.
        /// </summary>
        /// <param name="proxy">Server proxy needed by field.</param>
        public virtual void BuildView(IDatastoreProxy proxy)
        {
            foreach (Field columnField in SearchProvider.Fields)
            {
                // A width of NaN makes the column size itself to its content.
                SortableGridViewColumn oCol = new SortableGridViewColumn
                {
                    Header = columnField.Title,
                    IsVisible = columnField.IsVisible,
                    Width = Double.NaN
                };

                // A field's own DataTemplate takes priority over the binding by name, and in that
                // case DisplayValueConverter is not used.
                if (columnField.DataTemplate != null)
                {
                    oCol.CellTemplate = columnField.DataTemplate;
                }
                else
                {
                    oCol.DisplayMemberBinding = new Binding(columnField.Name)
                    {
                        Converter = columnField.DisplayValueConverter
                    };
                }

                Columns.Add(oCol);
            }
        }
    }
}
