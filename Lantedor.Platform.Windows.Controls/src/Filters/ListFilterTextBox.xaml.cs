using System;
using System.Collections.Generic;
using System.Windows;
using Lantedor.Synergis.Common.Interfaces.Entities;
using System.Collections;
using System.ComponentModel;
using Lantedor.Windows.Controls;
using System.Windows.Controls;
using System.Windows.Data;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Interaction logic for ListFilterTextBox.xaml
    /// </summary>
    public partial class ListFilterTextBox : UserControl
    {

        /// <summary>
        /// Identifies the FilterText dependency property.
        /// </summary>
        public static readonly DependencyProperty FilterTextProperty
            = DependencyProperty.Register("FilterText", typeof(String),
         typeof(ListFilterTextBox), new PropertyMetadata(String.Empty));

        /// <summary>
        /// Identifies the FilteredList dependency property.
        /// </summary>
        public static readonly DependencyProperty FilteredListProperty
            = DependencyProperty.Register("FilteredList", typeof(ICollectionView),
         typeof(ListFilterTextBox), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the List dependency property.
        /// </summary>
        public static readonly DependencyProperty ListProperty
            = DependencyProperty.Register("List", typeof(IEnumerable<INamedItem>),
         typeof(ListFilterTextBox), new PropertyMetadata(null, OnListPropertyChanged));
        /// <summary>
        /// Gets or sets the filter text.
        /// </summary>
        public string FilterText
        {
            get
            {
                // Get the filter text from the object's dependency property.
                return (string)GetValue(FilterTextProperty);
            }

            set
            {
                SetValue(FilterTextProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the filtered view of the list.
        /// </summary>
        public ICollectionView FilteredList
        {
            get
            {
                // Get the filtered view from the object's dependency property.
                return (ICollectionView)GetValue(FilteredListProperty);
            }

            set
            {
                SetValue(FilteredListProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the list to filter.
        /// </summary>
        public IEnumerable<INamedItem> List
        {
            get
            {
                // Get the list from the object's dependency property.
                return (IEnumerable<INamedItem>)GetValue(ListProperty);
            }

            set
            {
                SetValue(ListProperty, value);
            }
        }

        public ListFilterTextBox()
        {
            this.InitializeComponent();
        }

        public void ClearFilter()
        {
            if (m_searchBox != null)
                m_searchBox.Clear();
        }

        private bool EntitySearchFilter(object obj)
        {
            // Items that are not INamedItem arrive here as null and are hidden whenever any filter
            // text is set.
            return ItemContainsText(obj as INamedItem, FilterText);
        }

        private bool ItemContainsText(INamedItem item, string text)
        {
            // Empty or null text matches every item, null items included, so clearing the search
            // shows the whole list again.
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }

            if (item == null)
                return false;

            return item.Name.Contains(text, System.StringComparison.InvariantCultureIgnoreCase);
        }

        private void UpdateSearchFilter()
        {
            if (m_searchBox != null)
                SetFilter(m_searchBox.Text);
        }

        private void SetFilter(string filter)
        {
            // FilterText must be set before Refresh, because the filter predicate reads FilterText
            // when the view is refreshed.
            FilterText = filter;
            FilteredList?.Refresh();
        }

        private static void OnListPropertyChanged(
DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ListFilterTextBox)?.OnListChanged();
        }

        private void OnListChanged()
        {
            // GetDefaultView returns the view shared by every binding to this collection, so the
            // filter set below also applies wherever else that default view is shown. A null List
            // gives a null view, hence the check.
            FilteredList = CollectionViewSource.GetDefaultView(List);
            if (FilteredList != null)
                FilteredList.Filter = EntitySearchFilter;
        }

        /// <summary>
        /// Each suggested query refreshes the view with the current box text.
        /// </summary>
        private void OnSearch(object sender, EventArgs e)
        {
            UpdateSearchFilter();
        }

        /// <summary>
        /// Clearing rereads the box text instead of assuming it is empty, so the filter always
        /// matches what the box shows.
        /// </summary>
        private void OnSearchClear(object sender, EventArgs e)
        {
            UpdateSearchFilter();
        }
    }
}
