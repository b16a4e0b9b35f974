/*
 * Provides a report filter over a flat list of names, shown either as checkable items or as a
 * combo box, with both views bound to the same m_items collection. Selection lives in each
 * FilterItem's IsSelected dependency property. Every change raises IsSelectedChanged, which
 * refreshes Value with a new GenericListFilterCriteria of the selected names in collection order.
 * SetParameters chooses the display and the list type, then loads the items from the system
 * incident categories or from CustomList, so CustomList must be set first. InitializeValue and
 * Reset push a criteria object, or nothing, back onto the items, and the summary and validity are
 * derived from the selected names.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Reporting;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Interaction logic for GenericListFilter.xaml
    /// </summary>
    public partial class GenericListFilter
    {
        /// <summary>
        /// List Type
        /// </summary>
        public enum ListType
        {
            /// <summary>
            /// Incident Categories
            /// </summary>
            IncidentCategories,

            /// <summary>
            /// Custom lists
            /// </summary>
            Custom
        }

        /// <summary>
        /// Chooses which of the two views presents the items. DisplayProperty defaults to ComboBox.
        /// </summary>
        public enum FilterDisplay
        {
            ComboBox,

            CheckBoxes
        }

        #region FilterItem Class

        [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
        private sealed class FilterItem : DependencyObject
        {
            #region Fields

            /// <summary>
            /// Registered with a change callback. WPF invokes it only when the value actually
            /// changes, so setting an item to its current state raises no event.
            /// </summary>
            private static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
                "IsSelected", typeof(bool), typeof(FilterItem), new PropertyMetadata(false, OnPropertyIsSelectedChanged));

            private readonly string m_name;

            #endregion

            #region Properties

            public bool IsSelected
            {
                get { return (bool)GetValue(IsSelectedProperty); }
                set { SetValue(IsSelectedProperty, value); }
            }

            public string Name { get { return m_name; } }

            #endregion

            #region Events

            /// <summary>
            /// Raised after every IsSelected change. The owning filter subscribes to it through the
            /// collection's Add and Remove notifications.
            /// </summary>
            public event System.EventHandler IsSelectedChanged;

            #endregion

            #region Ctors

            public FilterItem(string name)
            {
                m_name = name;
            }

            #endregion

            #region Methods

            // Handle IsSelectedProperty changed
            private static void OnPropertyIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                var filterItem = d as FilterItem;
                if (filterItem != null)
                {
                    filterItem.OnIsSelectedChanged();
                }
            }

            // Raised IsSelectedChanged event
            private void OnIsSelectedChanged()
            {
                if (IsSelectedChanged != null)
                {
                    IsSelectedChanged(this, System.EventArgs.Empty);
                }
            }

            #endregion
        }

        #endregion

        #region Fields

        /// <summary>
        /// Specifies how to display the filter UI
        /// </summary>
        public static readonly DependencyProperty DisplayProperty = DependencyProperty.Register(
            "Display", typeof(FilterDisplay), typeof(GenericListFilter), new UIPropertyMetadata(FilterDisplay.ComboBox));

        /// <summary>
        /// Provides the currently selected item of combo box
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            "SelectedItem", typeof(FilterItem), typeof(GenericListFilter));

        /// <summary>
        /// Single item source for both views. Its CollectionChanged handler attaches and detaches
        /// each item's IsSelectedChanged as items are added and removed.
        /// </summary>
        private readonly System.Collections.ObjectModel.ObservableCollection<FilterItem> m_items =
            new System.Collections.ObjectModel.ObservableCollection<FilterItem>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the how the filter display itself.
        /// </summary>
        public FilterDisplay Display
        {
            get { return (FilterDisplay)GetValue(DisplayProperty); }
            set { SetValue(DisplayProperty, value); }
        }

        /// <summary>
        /// Indicate the desired type of list needed
        /// </summary>
        public ListType FilterListType { get; set; }

        /// <summary>
        /// Private accessor for the combo box selection. GetSelectedItems writes it in ComboBox
        /// mode.
        /// </summary>
        private FilterItem SelectedItem
        {
            get { return (FilterItem)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Names used when FilterListType is Custom. They are read only when LoadItems runs, so set
        /// them before SetParameters.
        /// </summary>
        public List<string> CustomList { get; set; }

        #endregion

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericListFilter"/> class.
        /// </summary>
        public GenericListFilter()
        {
            InitializeComponent();

            m_lvItems.ItemsSource = m_items;
            m_cbItems.ItemsSource = m_items;

            // Wiring happens after the item sources are set. Dispose removes this handler and each
            // item's handler.
            m_items.CollectionChanged += OnCollectionItemsCollectionChanged;
        }

        #endregion

        #region Overridden

        /// <summary>
        /// Handle Dispose
        /// </summary>
        /// <param name="disposing">True if disposing, false otherwise</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                m_items.CollectionChanged -= OnCollectionItemsCollectionChanged;
                foreach (var item in m_items)
                {
                    item.IsSelectedChanged -= OnItemIsSelectedChanged;
                }
            }
        }

        /// <summary>
        /// On value changed
        /// </summary>
        protected override void OnValueChanged()
        {
            base.OnValueChanged();
            // Every new value refreshes the summary.
            UpdateSummary();
        }

        private void OnButtonCheckAllClick(object sender, RoutedEventArgs e)
        {
            // Each change raises IsSelectedChanged and with it a full refresh. With five
            // unselected items, this rebuilds Value five times.
            foreach (var item in m_items)
            {
                item.IsSelected = true;
            }
        }

        private void OnButtonCheckNoneClick(object sender, RoutedEventArgs e)
        {
            foreach (var item in m_items)
            {
                item.IsSelected = false;
            }
        }

        private void OnCollectionItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove actions change subscriptions; other actions are ignored.
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    foreach (FilterItem item in e.NewItems)
                    {
                        item.IsSelectedChanged += OnItemIsSelectedChanged;
                    }
                    break;
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                    foreach (FilterItem item in e.OldItems)
                    {
                        item.IsSelectedChanged -= OnItemIsSelectedChanged;
                    }
                    break;
            }
        }

        private void OnComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            base.RefreshValue();

            // Removed items are cleared before added ones are set, so a single-selection combo
            // ends with only the new item selected. Each flag change refreshes Value on its own,
            // and the final line assigns the resulting set.
            foreach (FilterItem item in e.RemovedItems)
            {
                item.IsSelected = false;
            }

            foreach (FilterItem item in e.AddedItems)
            {
                item.IsSelected = true;
            }

            Value = GetSelectedItems();
        }

        private void OnItemIsSelectedChanged(object sender, System.EventArgs e)
        {
            RefreshValue();
        }

        /// <summary>
        /// Initialize this control
        /// </summary>
        /// <param name="workspace"></param>
        public override void Initialize(IWorkspace workspace)
        {
            if (workspace == null)
            {
                // A null workspace is rejected before the base initializes.
                throw new System.ArgumentNullException("workspace");
            }

            base.Initialize(workspace);
            if (Proxy != null && Proxy.EntityManager != null)
            {
                var config = Proxy.EntityManager.SystemConfiguration;
            }
        }

        /// <summary>
        /// Reset this filter
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            // Clearing every flag refreshes Value as each item changes. Value and SelectedItem are
            // then explicitly set to null.
            SetSelectedItems(null);
            Value = null;
            SelectedItem = null;
        }

        /// <summary>
        /// Sets the parameters to filter on
        /// </summary>
        /// <param name="objParams">array containing parameters allowed for this filter</param>
        public override void SetParameters(params object[] objParams)
        {
            base.SetParameters(objParams);
            // objParams must be non-null with at least two elements. If the first is exactly a
            // FilterDisplay, it sets Display; if the second is exactly a ListType, it sets the
            // list type and reloads the items.
            if (objParams[0].GetType() == typeof(FilterDisplay))
            {
                Display = (FilterDisplay)objParams[0];
            }

            if (objParams[1].GetType() == typeof(ListType))
            {
                FilterListType = (ListType)objParams[1];
                LoadItems();
            }
        }

        #endregion

        #region Override Specific Methods

        /// <summary>
        /// Initialize this control
        /// </summary>
        protected override void InitializeValue()
        {
            // Selection follows the names in Value, and a Value that is not a
            // GenericListFilterCriteria<string> deselects every item. Summary and validity are
            // then recomputed.
            SetSelectedItems(Value as GenericListFilterCriteria<string>);
            UpdateSummary();
            ValidateState();
        }

        /// <summary>
        /// Refresh control with new information
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();
            // Value is always rebuilt from the IsSelected flags, never edited in place.
            Value = GetSelectedItems();
        }

        protected override void UpdateWarnings()
        {
            Warnings.Clear();
            var criteria = Value as GenericListFilterCriteria<string>;
            // A warning appears only when the filter is applied and its criteria list is empty. A
            // null Value gives no warning.
            if (IsApplied && criteria != null && criteria.ItemsList.Count == 0)
            {
                Warnings.Add(new Warning(Title, TLanguage.GetString(4221 /*No item*/)));
            }
        }

        protected override void ValidateState()
        {
            var criteria = Value as GenericListFilterCriteria<string>;
            // The state is valid only when at least one name is selected.
            IsStateValid = criteria != null && criteria.ItemsList.Count > 0;
        }

        #endregion

        #region Items

        private GenericListFilterCriteria<string> GetSelectedItems()
        {
            var criteria = new GenericListFilterCriteria<string>();
            foreach (var item in m_items)
            {
                if (item.IsSelected)
                {
                    // In ComboBox mode SelectedItem is set for each selected item, so the last
                    // selected one in collection order wins.
                    if (Display == FilterDisplay.ComboBox)
                    {
                        SelectedItem = item;
                    }
                    criteria.AddItem(item.Name);
                }
            }
            return criteria;
        }

        private void LoadItems()
        {
            switch (FilterListType)
            {
                case ListType.IncidentCategories:
                    // Reloading drops the previous items and therefore any selection on them.
                    m_items.Clear();
                    // A fixed localized entry is always listed first, ahead of the configured
                    // categories.
                    m_items.Add(new FilterItem(TLanguage.GetString(570)));
                    // Proxy and its EntityManager are dereferenced without a check, so they must
                    // be available before this list type is selected.
                    var config = Proxy.EntityManager.SystemConfiguration;
                    if (config != null)
                    {
                        System.Collections.Generic.IEnumerable<string> categories = config.GetIncidentCategories();
                        foreach (var category in categories)
                        {
                            var item = new FilterItem(category);
                            m_items.Add(item);
                        }
                    }
                    break;
                case ListType.Custom:
                    m_items.Clear();
                    if (CustomList != null)
                    {
                        foreach (var name in CustomList)
                        {
                            var item = new FilterItem(name);
                            m_items.Add(item);
                        }
                    }
                    break;
            }
        }

        private void SetSelectedItems(GenericListFilterCriteria<string> criteria)
        {
            foreach (var item in m_items)
            {
                // Matching is by exact name, and a null criteria deselects every item. Each
                // changed flag triggers a refresh of Value.
                item.IsSelected = criteria != null && criteria.ItemsList.Contains(item.Name);
            }
        }

        #endregion

        #region Summary

        /// <summary>
        /// Update filter summary
        /// </summary>
        protected override void UpdateSummary()
        {
            // The summary reads the current flags rather than Value. In ComboBox mode this call
            // also updates SelectedItem.
            GenericListFilterCriteria<string> allCriteria = GetSelectedItems();
            if (allCriteria == null || allCriteria.ItemsList.Count == 0)
            {
                // No criteria selected, we set default summary
                Summary = null;
                ShortSummary = TLanguage.GetString(5712 /*All*/) + " " + (string.IsNullOrEmpty(Title) ? null : Title.ToLower());
                return;
            }

            // Example: a single selected name "North" becomes the summary itself, while three
            // selected names fill the localized multiple format with 3. ShortSummary then copies
            // Summary.
            if (allCriteria.ItemsList.Count == 1)
            {
                Summary = (string)allCriteria.ItemsList[0];
            }
            else
            {
                // We tell how many selected items there are (to avoid painting a large summary over the top of the screen.)
                Summary = string.Format(TLanguage.GetString(1811 /*Multiple ({0})*/), allCriteria.ItemsList.Count);
            }

            ShortSummary = Summary;
        }

        #endregion
    }
}
