/*
 * A modal dialog that lists the items of ItemsSource, minus those in ExcludedItems, and lets the
 * user pick some of them. Changes to either ItemsSource or ExcludedItems rebuild the private
 * m_items collection from scratch. The list is shown through ItemsView, which is the default
 * collection view of m_items with a case-insensitive substring Filter driven by the search box.
 * IsSelectionValid follows whether the list box has any selection, and OK or a double-click on a
 * valid selection closes the dialog with a true DialogResult. Callers read SelectedItems
 * afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Lantedor.Sentinel.Common.XmlBusinessObjects.ExternalSystem.Simulation.LantedorProtocol;
using Lantedor.Sentinel.Resources;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.ItemSelector
{
    /// <summary>
    /// Interaction logic for ItemSelectorDlg.xaml
    /// </summary>
    public partial class ItemSelectorDlg
    {
        #region DependencyProperties

        public static readonly DependencyProperty ActionTextProperty =
            DependencyProperty.Register("ActionText", typeof(string), typeof(ItemSelectorDlg), new PropertyMetadata(TLanguage.GetString(25)));

        public static readonly DependencyProperty IsSelectionValidProperty =
            DependencyProperty.Register("IsSelectionValid", typeof(bool), typeof(ItemSelectorDlg), new PropertyMetadata(false));

        /// <summary>
        /// Only a change callback is given, so the default is null; every new value rebuilds
        /// m_items through OnItemsChanged.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(ItemSelectorDlg), new PropertyMetadata(OnItemsSourcePropertyChanged));
        #endregion

        #region Fields

        /// <summary>
        /// Items are excluded by Equals, not by reference, and any change to this collection
        /// triggers a rebuild.
        /// </summary>
        private readonly ObservableCollection<object> m_excludedItems = new ObservableCollection<object>();
        /// <summary>
        /// The filtered list the UI shows; it is never exposed directly, only through ItemsView.
        /// </summary>
        private readonly ObservableCollection<object> m_items = new ObservableCollection<object>();
        /// <summary>
        /// Null or empty means no filtering; ApplyFilter stores it and Filter reads it.
        /// </summary>
        private string m_textFilter;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemSelectorDlg"/> class.
        /// </summary>
        public ItemSelectorDlg()
        {
            InitializeComponent();
            // Subscribing here means adding or removing excluded items immediately removes them
            // from, or restores them to, the displayed list.
            m_excludedItems.CollectionChanged += OnExcludedItemsChanged;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Action text.
        /// </summary>
        public string ActionText
        {
            get
            {
                return (string)GetValue(ActionTextProperty);
            }
            set
            {
                SetValue(ActionTextProperty, value);
            }
        }

        /// <summary>
        /// Gets the excluded items.
        /// </summary>
        public ObservableCollection<object> ExcludedItems
        {
            get { return m_excludedItems; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether at least one item is selected.
        /// </summary>
        public bool IsSelectionValid
        {
            get
            {
                return (bool)GetValue(IsSelectionValidProperty);
            }
            set
            {
                SetValue(IsSelectionValidProperty, value);
            }
        }

        /// <summary>
        /// Gets the filtered view of the items.
        /// </summary>
        public ICollectionView ItemsView
        {
            get
            {
                // GetDefaultView returns the same view for the same collection, so assigning
                // Filter on each access sets the same predicate on the one shared view that
                // Refresh acts on.
                var itemsView = CollectionViewSource.GetDefaultView(m_items);
                itemsView.Filter = Filter;
                return itemsView;
            }
        }

        /// <summary>
        /// Gets or sets the items source.
        /// </summary>
        public object ItemsSource
        {
            get
            {
                return GetValue(ItemsSourceProperty);
            }

            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// Gets the currently selected items.
        /// </summary>
        public List<object> SelectedItems
        {
            get
            {
                ICollection selectedItems = m_lstItems.SelectedItems;
                // ToList produces a new list, so callers get a snapshot that later selection
                // changes do not alter.
                return selectedItems.Cast<object>().ToList();
            }
        }

        #endregion

        #region Methods

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Detaches the handler subscribed in the constructor.
                m_excludedItems.CollectionChanged -= OnExcludedItemsChanged;
            }
        }

        /// <summary>
        /// Handles the items changed.
        /// </summary>
        private static void OnItemsSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var itemSelectorDlg = d as ItemSelectorDlg;
            // The as-cast with ?. makes the callback do nothing if it runs for any object that is
            // not an ItemSelectorDlg.
            itemSelectorDlg?.OnItemsChanged();
        }
        
        /// <summary>
        /// Validates the item dialog when the Ok is clicked.
        /// </summary>
        private void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void OnExcludedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnItemsChanged();
        }

        private void OnFilterCleared(object sender, EventArgs e)
        {
            // A null filter makes Filter accept every non-null item.
            ApplyFilter(null);
        }

        /// <summary>
        /// Updates the controls that have to follow the changes to the items.
        /// </summary>
        private void OnItemsChanged()
        {
            // When ItemsSource is null or not enumerable, the list is left empty.
            m_items.Clear();

            if (ItemsSource is IEnumerable items)
            {
                // Example: ItemsSource {A, B, C} with ExcludedItems {B} leaves m_items as {A, C};
                // each item is checked against every excluded item.
                m_items.AddRange(items.Cast<object>().Where(i => !ExcludedItems.Any(i.Equals)).ToArray());
            }
        }

        private void OnItemsListDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only a non-empty selection confirms; otherwise the double-click is left unhandled.
            if (IsSelectionValid)
            {
                e.Handled = true;
                DialogResult = true;
                Close();
            }
        }

        private void OnQuerySuggested(object sender, EventArgs e)
        {
            ApplyFilter(m_search.Text);
        }

        private void OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Selection changes are the only place this value is updated.
            IsSelectionValid = m_lstItems.SelectedItems.Count > 0;
        }

        private void ApplyFilter(string textFilter)
        {
            // The field must be set before Refresh, because Refresh re-runs Filter, which reads
            // it.
            m_textFilter = textFilter;
            ItemsView.Refresh();
        }

        private bool Filter(object item)
        {
            // Null items are always hidden, even when no filter text is set.
            if (item == null)
            {
                // Nothing to filter
                return false;
            }

            if (string.IsNullOrEmpty(m_textFilter))
            {
                // No filter
                return true;
            }

            // Both sides are lowered, so the match ignores case: the filter "AB" matches an item
            // whose ToString is "Cab".
            var itemStr = item.ToString().ToLower();
            var textFilter = m_textFilter.ToLower();

            return itemStr.Contains(textFilter);
        }
        #endregion
    }
}
