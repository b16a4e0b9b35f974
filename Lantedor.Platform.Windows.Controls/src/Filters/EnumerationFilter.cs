using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Windows.Data.Enums;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Windows.Data.Helpers;
using FeatureAvailabilityExtensions = Lantedor.Synergis.Windows.Data.FeatureManager.EnumFeatureAvailabilityExtensions;

namespace Lantedor.Platform.Windows.Controls.Filters
{
    /// <summary>
    /// Interaction logic for EnumerationFilter.xaml
    /// </summary>
    public partial class EnumerationFilter : FilterBase
    {
        #region Dependency properties

        /// <summary>
        /// Identifies the <see cref="EnableMultiSelection"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EnableMultiSelectionProperty = DependencyProperty.Register("EnableMultiSelection",
            typeof(bool),
            typeof(EnumerationFilter),
            new PropertyMetadata(true, OnEnableMultiSelectionPropertyChanged));

        /// <summary>
        /// Identifies the <see cref="HasParentItems"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HasParentItemsProperty = DependencyProperty.Register("HasParentItems",
            typeof(bool),
            typeof(EnumerationFilter),
            new PropertyMetadata(false));

        #endregion

        #region Fields

        private readonly Guid m_groupNameGuid = Guid.NewGuid();
        private readonly ObservableCollection<EnumerationItem> m_items = new ObservableCollection<EnumerationItem>();

        private DataTemplate m_multiSelectionTemplate;
        private DataTemplate m_singleSelectionTemplate;

        private Type m_typeEnum;
        private bool m_updatingChildrenIsChecked;
        private bool m_delayedRefresh;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public EnumerationFilter()
        {
            this.InitializeComponent();

            ListCollectionView collectionViewItems = new ListCollectionView(m_items);
            collectionViewItems.SortDescriptions.Add(new SortDescription("Priority", ListSortDirection.Ascending));
            collectionViewItems.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

            m_tvEnums.ItemsSource = collectionViewItems;
            m_items.CollectionChanged += OnItemsCollectionChanged;

            InitializeTemplates();
            m_tvEnums.ItemContainerGenerator.StatusChanged += OnItemContainerGeneratorStatusChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether several values can be selected at once (check boxes) or only one (radio buttons).
        /// </summary>
        public bool EnableMultiSelection
        {
            get { return (bool)GetValue(EnableMultiSelectionProperty); }
            set { SetValue(EnableMultiSelectionProperty, value); }
        }

        /// <summary>
        /// Returns true if any child entity item has actual parent entity items else false.
        /// </summary>
        public bool HasParentItems
        {
            get { return (bool)GetValue(HasParentItemsProperty); }
            set { SetValue(HasParentItemsProperty, value); }
        }

        /// <summary>
        /// Gets the sorted view of the items shown in the tree.
        /// </summary>
        public ListCollectionView Items => (ListCollectionView)m_tvEnums.ItemsSource;

        #endregion

        #region Event handlers

        /// <summary>
        /// Dispose the filter
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                m_items.CollectionChanged -= OnItemsCollectionChanged;
                m_tvEnums.ItemContainerGenerator.StatusChanged -= OnItemContainerGeneratorStatusChanged;

                UnsuscribeItems(m_items);
            }
        }

        /// <summary>
        /// Value changed from the outside
        /// </summary>
        protected static void OnEnableMultiSelectionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            EnumerationFilter thisControl = d as EnumerationFilter;
            if (thisControl != null)
                thisControl.EnableMultiSelectionChanged();
        }

        /// <summary>
        /// Fired when the value changed
        /// </summary>
        protected override void OnValueChanged()
        {
            base.OnValueChanged();
            UpdateSummary(); // Refresh summary after we changed the underlying value
        }

        private void OnButtonCheckAllClick(object sender, RoutedEventArgs e)
        {
            // Check all and Check none set m_delayedRefresh so that each item's IsSelectedChanged
            // skips the parent refresh and the value rebuild. Both then run once after the loop.
            // The flag must be cleared before that final refresh, or later single clicks would
            // never update the value.
            m_delayedRefresh = true;
            foreach (EnumerationItem item in m_items)
            {
                item.IsSelected = true;
            }
            m_delayedRefresh = false;
            RefreshParentCheckedState();
            RefreshValue();
        }

        private void OnButtonCheckNoneClick(object sender, RoutedEventArgs e)
        {
            // Same batching as Check all: one parent refresh and one value rebuild after every
            // item is cleared, instead of one per changed item.
            m_delayedRefresh = true;
            foreach (EnumerationItem item in m_items)
            {
                item.IsSelected = false;
            }
            m_delayedRefresh = false;
            RefreshParentCheckedState();
            RefreshValue();
        }

        private void OnItemContainerGeneratorStatusChanged(object sender, EventArgs e)
        {
            UpdateRadioButtonGroupNames();
        }

        /// <summary>
        /// One item has changed selection
        /// </summary>
        private void OnItemIsSelectedChanged(object sender, EventArgs e)
        {
            // Avoid reentrancy while the children are being updated
            if (m_updatingChildrenIsChecked)
                return;
            // The guard is set before children are changed because setting a child's IsSelected
            // raises OnItemIsSelectedChanged again. Those nested calls return at once, so one user
            // click propagates and refreshes only once.
            m_updatingChildrenIsChecked = true;

            var modifiedItem = sender as EnumerationItem;
            if (modifiedItem != null)
            {
                // Propagate the new selection state to all the children of the modified item.
                foreach (EnumerationItem childItem in modifiedItem.Items)
                {
                    // The whole subtree below the clicked item takes its state. Parents are
                    // recomputed afterwards from their children by RefreshParentCheckedState.
                    ApplyActionRecusively(item => item.IsSelected = modifiedItem.IsSelected, childItem);
                }
            }

            // If we don't delay the refresh caused by checking all buttons, we will call it multiple times for each checkBox that had a state change. 
            // This causes serious lags for some usecases.
            if (!m_delayedRefresh)
            {
                RefreshParentCheckedState();
                RefreshValue();
            }

            // The flag is only cleared here, so an exception thrown during propagation or refresh
            // leaves it set and later selection changes are ignored.
            m_updatingChildrenIsChecked = false;
        }

        private void OnItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only Add and Remove keep subscriptions in step. Clear raises Reset, which
                    // this switch ignores, so callers must unsubscribe before clearing, as
                    // SetParameters does.
                    SuscribeItems(e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    UnsuscribeItems(e.OldItems);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reset the filter
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            // Passing null deselects every item. Value is then set to null rather than to an empty
            // criteria, so Reset leaves no criteria at all.
            SetSelectedItems(null);
            Value = null;
        }
       
        #endregion

        #region Methods

        /// <summary>
        /// Set the filter parameters.
        /// Expecting the following parameters
        /// Param 1: Enum iff the type of element to filter.
        /// Param 2: Specifically requested values or null for all.
        /// </summary>
        /// <param name="objParams">
        /// Expecting the following parameters
        /// Param 1: Enum iff the type of element to filter.
        /// Param 2: Specifically requested values or null for all.
        /// </param>
        public override void SetParameters(params object[] objParams)
        {
            // Handlers are detached before Clear because the Reset notification raised by Clear
            // does not carry the old items for OnItemsCollectionChanged to unsubscribe.
            UnsuscribeItems(m_items);
            m_items.Clear();

            if (objParams != null && objParams.Length > 0 && objParams[0] is Type)
            {
                m_typeEnum = (Type)objParams[0];
                // A null list means every value of the enum is offered. An empty list offers none,
                // which ends in the NotSupportedException below.
                List<Enum> reqValues = null; // null means all.
                if (objParams.Length > 1)
                {
                    if (objParams[1] is Array)
                    {
                        var arr = (Array)objParams[1];
                        reqValues = new List<Enum>(arr.Length);

                        // Each array element is cast to Enum, so an array holding anything else
                        // throws InvalidCastException here.
                        foreach (Enum enumItem in arr)
                            reqValues.Add(enumItem);
                    }
                    else if (objParams[1] is Type paramType && paramType.IsSubclassOf(typeof(EnumerationFilterConfig)) &&
                             Activator.CreateInstance(paramType) is EnumerationFilterConfig filterConfig)
                    {
                        if (objParams.Length > 2)
                        {
                            // The whole parameter array is scanned. The Type entries in it are not
                            // Enum, so only the enum values passed from the third position onward
                            // become desired values.
                            var requestedValues = objParams.Select(o => o as Enum).Where(e => e != null).ToList();
                            if (requestedValues.Count > 0)
                            {
                                filterConfig.SetDesiredValues(requestedValues);
                            }
                        }

                        // If AcceptedValues is null, reqValues stays null and every enum value is
                        // offered. ParametersFilter, when set, narrows only the accepted values
                        // from the config, not a plain array.
                        if (filterConfig.AcceptedValues != null)
                        {
                            reqValues = new List<Enum>();
                            foreach (Enum el in filterConfig.AcceptedValues)
                            {
                                if (this.ParametersFilter == null || this.ParametersFilter(el))
                                    reqValues.Add(el);
                            }
                        }

                        // This is set only on the config path. With a plain array or no second
                        // parameter the current EnableMultiSelection is kept.
                        EnableMultiSelection = filterConfig.EnableMultiSelection;
                    }
                }

                // A Type that is not an enum adds nothing, so it always ends in the
                // NotSupportedException below.
                if (m_typeEnum.IsEnum) //enum definition
                {
                    List<EnumerationItem> items = new List<EnumerationItem>();
                    foreach (Enum enumValue in Enum.GetValues(m_typeEnum))
                    {
                        if (reqValues == null || reqValues.Contains(enumValue))
                        {
                            if (enumValue is EventSourceType eventSourceType) // Check the event sources is available
                            {
                                // Event sources and health event types also pass through the
                                // feature availability check. Every value, whatever its type, must
                                // still pass the feature flag check below.
                                if (!FeatureAvailabilityManager.Instance.IsAvailable(enumValue))
                                    continue;
                                if (eventSourceType == EventSourceType.SecurityCenter && Lantedor.Synergis.Common.Config.Define.Product.IsSaasInstallation)
                                    continue;
                            }
                            else if (enumValue is HealthEventType && !FeatureAvailabilityManager.Instance.IsAvailable(enumValue))
                                continue;

                            var enumerationItem = EnumerationItem.BuildEnumerationItem(enumValue);
                            if (enumerationItem != null && FeatureAvailabilityExtensions.IsFeatureFlagEnabled(enumValue))
                                items.Add(enumerationItem);
                        }
                    }
                    // Items are built into the tree before being added to m_items. The Add
                    // notifications then subscribe each root together with the children already
                    // attached to it.
                    BuildItemTree(items);
                }

                if (m_items.Count == 0)
                {
                    // This throws for an unsupported type, and also when every value was filtered
                    // out. In both cases the old items have already been cleared.
                    throw new NotSupportedException("The specified type is not supported");
                }
            }
        }

        /// <summary>
        /// Initialize the value
        /// </summary>
        protected override void InitializeValue()
        {
            // A Value that is not an EnumCriteriaBase becomes null here, which deselects
            // everything.
            SetSelectedItems(Value as EnumCriteriaBase);
            UpdateSummary(); // Refresh summary after we initialized the underlying values
        }

        /// <summary>
        /// Refresh the value
        /// </summary>
        protected override void RefreshValue()
        {
            base.RefreshValue();
            Value = GetSelectedItemsEx();
        }

        /// <summary>
        /// Update warnings
        /// </summary>
        protected override void UpdateWarnings()
        {
            Warnings.Clear();
            var value = Value as EnumCriteriaBase;
            // An empty selection gives a warning only while the filter is applied. ValidateState
            // marks the same state invalid regardless.
            if (IsApplied && value != null && value.ItemsList.Count == 0)
            {
                Warnings.Add(new Warning(this.Title, TLanguage.GetString(4221)));
            }
        }

        /// <summary>
        /// Validate filter state
        /// </summary>
        protected override void ValidateState()
        {
            EnumCriteriaBase value = Value as EnumCriteriaBase;
            IsStateValid = value != null && value.ItemsList != null && value.ItemsList.Count > 0;
        }

        /// <summary>
        /// Look for the first element in the visual tree and return it. Will return null if none was found.
        /// </summary>
        /// <typeparam name="T">Type of the element to search for.</typeparam>
        /// <param name="parentElement">Parent element we want to search.</param>
        /// <returns>First child of parentElement matching declared type T, otherwise, null.</returns>
        private static T FindFirstElementInVisualTree<T>(DependencyObject parentElement) where T : DependencyObject
        {
            int count = VisualTreeHelper.GetChildrenCount(parentElement);
            if (count == 0)
                return null;

            for (int i = 0; i < count; i++)
            {
                var child = VisualTreeHelper.GetChild(parentElement, i);

                // The search is depth first: each child's subtree is searched before its next
                // sibling, and the element itself is never tested.
                if (child != null && child is T)
                {
                    return (T)child;
                }

                var childOfChild = FindFirstElementInVisualTree<T>(child);
                if (childOfChild != null)
                    return childOfChild;
            }

            return null;
        }

        /// <summary>
        /// Apply the action to every EnumerationItem's child recursively.
        /// </summary>
        /// <param name="itemAction">Delegate to be applied</param>
        /// <param name="targetItem">Target item</param>
        private void ApplyActionRecusively(Action<EnumerationItem> itemAction, EnumerationItem targetItem)
        {
            // An explicit stack avoids recursion depth limits. Children are popped in reverse
            // order, so the visit order is not document order.
            Stack<EnumerationItem> items = new Stack<EnumerationItem>();

            if (targetItem != null)
                items.Push(targetItem);

            while (items.Count > 0)
            {
                var item = items.Pop();
                itemAction(item);

                foreach (EnumerationItem children in item.Items)
                    items.Push(children);
            }
        }

        /// <summary>
        /// Build item tree from a list of item.
        /// </summary>
        /// <param name="items">List of items to build the tree from.</param>
        private void BuildItemTree(List<EnumerationItem> items)
        {
            HasParentItems = false;
            // This working copy gets any parent items created on the fly, so two children of the
            // same missing parent share one parent item.
            var itemsList = new List<EnumerationItem>(items);

            foreach (var item in items)
            {
                var parentEnumerationAttribute = item.Value.GetParentEnumerationAttribute();
                if (parentEnumerationAttribute != null)
                {
                    Enum parentEnum = (Enum)Enum.ToObject(parentEnumerationAttribute.Type, parentEnumerationAttribute.Id);
                    var parentItem = itemsList.FirstOrDefault(i => i.Value.Equals(parentEnum));
                    if (parentItem == null)
                    {
                        // The parent does not have to be among the requested values. It is built
                        // here so its children can still be grouped, but it skips the availability
                        // and feature flag checks applied to the children.
                        parentItem = EnumerationItem.BuildEnumerationItem(parentEnum);
                        if (parentItem != null)
                        {
                            itemsList.Add(parentItem);
                        }
                    }
                    if (parentItem != null)
                    {
                        parentItem.AddChild(item);
                        HasParentItems = true;
                    }
                }
            }

            // Only items without a parent attribute become roots. A child whose parent could not
            // be built is dropped from the tree, not shown at the top level.
            foreach (var item in itemsList)
            {
                var parentEnumerationAttribute = item.Value.GetParentEnumerationAttribute();
                if (parentEnumerationAttribute == null)
                    m_items.Add(item);
            }
        }

        /// <summary>
        /// EnableMultiSelection property changed.
        /// </summary>
        private void EnableMultiSelectionChanged()
        {
            if (EnableMultiSelection)
            {
                // Until the templates are resolved, the change is ignored. The XAML default
                // template, which is multi selection, stays in place.
                if (m_multiSelectionTemplate == null)
                    return;
                m_tvEnums.ItemTemplate = m_multiSelectionTemplate;
            }
            else
            {
                if (m_singleSelectionTemplate == null)
                    return;
                m_tvEnums.ItemTemplate = m_singleSelectionTemplate;
            }
        }

        /// <summary>
        /// Get a list of selected items
        /// </summary>
        /// <returns></returns>
        private IList GetSelectedItems()
        {
            string dummyStr;
            return GetSelectedItems(out dummyStr);
        }

        /// <summary>
        /// Get a list of selected items
        /// </summary>
        /// <param name="singleSelectionText">Text for selected item in single selection mode.</param>
        /// <returns></returns>
        private IList GetSelectedItems(out string singleSelectionText)
        {
            IList lst;
            singleSelectionText = String.Empty;
            string singleText = String.Empty;
            // m_typeEnum is set only by SetParameters. Calling this before SetParameters throws
            // NullReferenceException.
            if (m_typeEnum.IsEnum)
            {
                Type triType = typeof(List<>);
                Type genericType = triType.MakeGenericType(new Type[] { m_typeEnum });
                lst = (IList)Activator.CreateInstance(genericType);
                foreach (var rootItem in m_items)
                {
                    ApplyActionRecusively(item =>
                    {
                        if (item.IsSelected)
                        {
                            // The text holds the name of the last selected item visited. It is
                            // only meaningful when exactly one item is selected.
                            singleText = item.Name;
                            lst.Add(item.Value);
                        }
                    },
                    rootItem);
                }
                singleSelectionText = singleText;

                return lst;
            }
            else
                return null;
        }
        /// <summary>
        /// Get a list of selected items
        /// </summary>
        /// <returns></returns>
        private EnumCriteriaBase GetSelectedItemsEx()
        {
            string dummyStr;
            return GetSelectedItemsEx(out dummyStr);

        }

        /// <summary>
        /// Get a list of selected items
        /// </summary>
        /// <param name="singleSelectionText">Text for selected item in single selection mode.</param>
        /// <returns></returns>
        private EnumCriteriaBase GetSelectedItemsEx(out string singleSelectionText)
        {
            EnumCriteriaBase lst;
            singleSelectionText = String.Empty;
            
            string singleText = String.Empty;
            // This uses m_typeEnum, so UpdateSummary and RefreshValue also throw if SetParameters
            // has not run yet.
            if (m_typeEnum.IsEnum)
            {
                Type triType = typeof(EnumCriteria<>);
                Type genericType = triType.MakeGenericType(new Type[] { m_typeEnum });
                // The criteria type is closed over the runtime enum type, so it matches the typed
                // EnumCriteria consumers of the filter expect. Selected parents are included
                // alongside their children.
                lst = (EnumCriteriaBase)Activator.CreateInstance(genericType);
                foreach (var rootItem in m_items)
                {
                    ApplyActionRecusively(item =>
                    {
                        if (item != null && item.IsSelected)
                        {
                            singleText = item.Name;
                            lst.AddItem(item.Value);
                        }
                    },
                    rootItem);
                }
                singleSelectionText = singleText;

                return lst;
            }
            else
                return null;
        }
        /// <summary>
        /// Initialize data templates.
        /// </summary>
        void InitializeTemplates()
        {
            // The templates are looked up through this control's resources, so InitializeComponent
            // must run first. A missing key gives null, and EnableMultiSelectionChanged then does
            // nothing.
            m_multiSelectionTemplate = this.FindResource("MultiSelectionTemplate") as DataTemplate;
            m_singleSelectionTemplate = this.FindResource("SingleSelectionTemplate") as DataTemplate;
        }

        /// <summary>
        /// Refreshes the value of the parent's IsSelected property.
        /// </summary>
        private void RefreshParentCheckedState()
        {
            foreach (var item in m_items)
            {
                // The visit order runs parents before children, so nested parents are not
                // guaranteed to be recomputed bottom-up within one pass.
                ApplyActionRecusively(parentItem =>
                {
                    //Only refresh parent item values. Children will be handled by ApplyActionRecusively.
                    if (parentItem.Items.Count > 0)
                        parentItem.UpdateCheckState();
                }, item);
            }
        }

        /// <summary>
        /// Set selected items
        /// </summary>
        /// <param name="criteria">Items criteria</param>
        private void SetSelectedItems(EnumCriteriaBase criteria)
        {
            foreach (var rootItem in m_items)
            {
                ApplyActionRecusively(item =>
                {
                    // Parent items are set directly from the criteria here, not from their
                    // children. A later call to RefreshParentCheckedState reconciles them.
                    item.IsSelected = criteria != null && criteria.ItemsList != null && criteria.ItemsList.Contains(item.Value);
                }, rootItem);
            }
        }

        /// <summary>
        /// Suscribe new items coming in
        /// </summary>
        private void SuscribeItems(IEnumerable items)
        {
            foreach (EnumerationItem rootItem in items)
            {
                ApplyActionRecusively(item =>
                {
                    if (item != null)
                        item.IsSelectedChanged += OnItemIsSelectedChanged;
                }, rootItem);
            }
        }

        /// <summary>
        /// Unsuscribe items
        /// </summary>
        /// <param name="items"></param>
        private void UnsuscribeItems(IEnumerable items)
        {
            foreach (EnumerationItem rootItem in items)
            {
                ApplyActionRecusively(item =>
                {
                    if (item != null)
                        item.IsSelectedChanged -= OnItemIsSelectedChanged;
                }, rootItem);
            }
        }

        private void UpdateRadioButtonGroupNames()
        {
            if (EnableMultiSelection == false)
            {
                // Only containers already generated are found. Virtualized or nested items get
                // their group name when the generator status changes again.
                for (int i = 0; i < m_tvEnums.Items.Count; i++)
                {
                    // TreeView creates TreeViewItem containers, so the container is taken as one.
                    TreeViewItem lbItem = m_tvEnums.ItemContainerGenerator.ContainerFromIndex(i) as TreeViewItem;
                    if (lbItem != null)
                    {
                        var radioButton = FindFirstElementInVisualTree<RadioButton>(lbItem);
                        if (radioButton != null)
                        {
                            // One GUID per control gives all its radio buttons a shared group,
                            // kept apart from other instances of this filter on the same window.
                            radioButton.GroupName = m_groupNameGuid.ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the Summary and ShortSummary of the control
        /// </summary>
        protected override void UpdateSummary()
        {
            string singleSelectionText;
            EnumCriteriaBase selectedItemList = GetSelectedItemsEx(out singleSelectionText);

            if (selectedItemList == null || selectedItemList.ItemsList.Count == 0)
            {
                Summary = null;
                // When the title is empty, null is appended, so the short summary ends with the
                // separator space.
                ShortSummary = TLanguage.GetString(5712) + " " + (string.IsNullOrEmpty(this.Title) ? null : this.Title.ToLower());
            }
            else if (selectedItemList.ItemsList.Count == 1)
            {
                Summary = singleSelectionText;
            }
            else
            {
                // The localized format string gets the selected count as {0}. For example, 3
                // selected values format with 3. Selected parent items count too.
                Summary = string.Format(TLanguage.GetString(1811), selectedItemList.ItemsList.Count);
            }
        }

        #endregion
    }

    /// <summary>
    /// Converts the HasParentItems property to the adequate border margin.
    /// </summary>
    internal sealed class HasParentItemsToMarginConverter
        : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // At high DPI, or when any parent exists, no negative margin is used. Otherwise -16
            // pulls flat items left, over the tree's expander column.
            if (DpiHelper.IsHighDpi || (value is bool v && v))
                return new Thickness(0, 0, 0, 0);
            return new Thickness(-16, 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Convert HasParentItems to the visibility of the Check all and Check none buttons.
    /// Show the buttons if we have more than 5 items and HasParentItems is true.
    /// </summary>
    internal sealed class ShowCheckAllButtonsConverter
        : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            System.Diagnostics.Debug.Assert(values.Length == 2 &&
                values[0] is bool &&
                values[1] is int);

            if (values.Length == 2)
            {
                bool hasParentEntityItems = (bool) values[0];
                int res = (int) values[1];
                // Buttons show only when parent groups exist and there are more than 5 root items.
                // For example, 6 roots with parents show them, and 5 do not.
                if (hasParentEntityItems && res > 5)
                    return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        public object[] ConvertBack(object value,
            Type[] targetTypes,
            object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
