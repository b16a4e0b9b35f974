/*
 * Lets the user pick one completed, non-partial inventory of a parking rule and a set of plate
 * actions, and publishes the choice as an InventoryComparisonCriteria in Value. The parking rule
 * and the source inventory come from the InventorySourceFilter of an InventoryReportFilter.
 * Synchronize reads them when the filter is attached and again whenever the report filter's value
 * changes. Setting Parking refreshes the inventory list and rebuilds the criteria through its
 * dependency-property callback. Toggling an action, choosing an Inventory, or a relations update
 * of the rule reported by the entity manager also rebuilds the list or the criteria. ValidateState
 * then sets IsStateValid, which requires the compared inventory to differ from the source
 * inventory.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.Criterias;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Interaction logic for InventoryComparisonFilter.
    /// </summary>
    public partial class InventoryComparisonFilter : FilterBase
    {
        /// <summary>
        /// Read-only wrappers over m_allActions and m_inventories, so bindings see every change
        /// made here but cannot modify the lists.
        /// </summary>
        public ReadOnlyObservableCollection<ActionItem> AllActions { get; }
        public ReadOnlyObservableCollection<InventoryItem> Inventories { get; }

        /// <summary>
        /// Created by field initializers, so the constructor can wrap them before
        /// InitializeComponent runs.
        /// </summary>
        private readonly ObservableCollection<ActionItem> m_allActions = new ObservableCollection<ActionItem>();
        private readonly ObservableCollection<InventoryItem> m_inventories = new ObservableCollection<InventoryItem>();

        public InventoryComparisonFilter()
        {
            // The wrappers are assigned before InitializeComponent, so they are already set when
            // the markup it loads is created.
            AllActions = new ReadOnlyObservableCollection<ActionItem>(m_allActions);
            Inventories = new ReadOnlyObservableCollection<InventoryItem>(m_inventories);
            InitializeComponent();
        }

        /// <summary>
        /// Adds the four fixed actions, each named through a TLanguage resource id. It mirrors them
        /// as checked items in m_treeAction, then validates and starts listening to entity
        /// invalidations.
        /// </summary>
        public override void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            base.Initialize(workspace);

            m_allActions.Add(new ActionItem(4830, MlpiAction.NoAction));
            m_allActions.Add(new ActionItem(4827, MlpiAction.Added));
            m_allActions.Add(new ActionItem(4828, MlpiAction.Removed));
            m_allActions.Add(new ActionItem(10883, MlpiAction.Moved));

            // Setup actions
            m_treeAction.Items.Clear();

            // Every action starts checked, so a new filter's criteria include all four actions.
            // SubscribeItem makes each later toggle rebuild the criteria.
            foreach (var mlpiAction in m_allActions)
            {
                var mlpiActionTreeItem = new MlpiActionTreeItem(mlpiAction.Name, mlpiAction) { IsChecked = true };
                m_treeAction.Items.Add(mlpiActionTreeItem);
                SubscribeItem(mlpiActionTreeItem);
            }

            // At this point Value may not be an InventoryComparisonCriteria yet; in that case
            // ValidateState leaves IsStateValid false.
            ValidateState();

            // Subscription happens only if Proxy is non-null here; UnsubscribeProxy in Dispose
            // mirrors it.
            SubscribeProxy();
        }

        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
            }
        }

        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            }
        }

        private void SubscribeItem(MlpiActionTreeItem treeItem)
        {
            treeItem.IsCheckedChanged += OnItem_IsCheckedChanged;
        }

        /// <summary>
        /// Builds a new criteria from the current selection, assigns it to Value, then revalidates.
        /// With no Inventory selected the inventory is stored as -1, which fails the Inventory
        /// &gt;= 0 test in ValidateState. Example: Inventory Id 7 with Added and Removed checked
        /// gives Inventory = 7 and Actions = {Added, Removed}.
        /// </summary>
        private void BuildCriteria()
        {
            var inventoryComparisonCriteria = new InventoryComparisonCriteria();
            short inventory = -1;
            if (Inventory != null)
            {
                inventory = Inventory.Id;
            }

            // Inventory.
            inventoryComparisonCriteria.Inventory = inventory;

            // Actions.
            inventoryComparisonCriteria.Actions.Clear();

            // The foreach cast expects every item of m_treeAction to be an MlpiActionTreeItem, as
            // added in Initialize.
            foreach (MlpiActionTreeItem item in m_treeAction.Items)
            {
                if (item.IsChecked)
                {
                    inventoryComparisonCriteria.Actions.Add(item.Action.Action);
                }
            }

            Value = inventoryComparisonCriteria;

            ValidateState();
        }

        /// <summary>
        /// Restores the UI from an existing Value. Value is captured before Synchronize because
        /// Synchronize may change Parking, and that change rebuilds the criteria and replaces
        /// Value. If Value is not an InventoryComparisonCriteria it is cleared and nothing else is
        /// restored.
        /// </summary>
        protected override void InitializeValue()
        {
            var inventoryComparisonCriteria = Value as InventoryComparisonCriteria;

            Synchronize();

            if (inventoryComparisonCriteria == null)
            {
                Value = null;
                return;
            }

            // The saved inventory is matched by Id in the current Inventories. If it is absent,
            // for example -1, Inventory stays null. Each assignment to Inventory rebuilds the
            // criteria through the property callback.
            Inventory = null;
            foreach (var inventory in Inventories)
            {
                if (inventory.Id == inventoryComparisonCriteria.Inventory)
                {
                    Inventory = inventory;
                    break;
                }
            }

            // Each tree item's check state is set from the saved actions, and every actual change
            // rebuilds the criteria. The final BuildCriteria makes Value reflect the restored
            // state even when nothing changed.
            foreach (MlpiActionTreeItem item in m_treeAction.Items)
            {
                item.IsChecked = (inventoryComparisonCriteria.Actions.Contains(item.Action.Action));
            }

            BuildCriteria();
        }

        /// <summary>
        /// Subscribes to the parent report filter's value changes (only for a ReportFilterBase)
        /// before reading its current state. Later edits of the source filter then resynchronize
        /// Parking.
        /// </summary>
        protected override void OnAttached()
        {
            if (ReportFilter is ReportFilterBase reportFilter)
            {
                reportFilter.FilterValueChanged += OnReportFilter_FilterValueChanged;
            }

            Synchronize();
        }

        protected override void OnIsAppliedChanged()
        {
            base.OnIsAppliedChanged();
            ValidateState();
        }

        /// <summary>
        /// Changing Inventory calls OnPropertyInventoryChanged, which rebuilds the criteria. WPF
        /// runs the callback only when the new value differs from the old.
        /// </summary>
        public static readonly DependencyProperty InventoryProperty = DependencyProperty.Register(
            nameof(Inventory),
            typeof(InventoryItem),
            typeof(InventoryComparisonFilter),
            new PropertyMetadata(null, OnPropertyInventoryChanged));

        /// <summary>
        /// Inventory chosen by the user - Raising PropertyChanged for :
        /// Inventory
        /// </summary>
        public InventoryItem Inventory
        {
            get => (InventoryItem)GetValue(InventoryProperty);
            set => SetValue(InventoryProperty, value);
        }

        /// <summary>
        /// Read-only to outside code and set only by Synchronize. Its change callback repopulates
        /// Inventories and rebuilds the criteria.
        /// </summary>
        private static readonly DependencyPropertyKey ParkingPropertyKey = DependencyProperty.RegisterReadOnly(
            nameof(Parking),
            typeof(Guid),
            typeof(InventoryComparisonFilter),
            new PropertyMetadata(Guid.Empty, OnPropertyParkingChanged));

        /// <summary>
        /// Parking used to generate called inventories - Raising PropertyChanged for :
        /// Parking
        /// </summary>
        public Guid Parking
        {
            get => (Guid)GetValue(ParkingPropertyKey.DependencyProperty);
            private set => SetValue(ParkingPropertyKey, value);
        }

        /// <summary>
        /// Inventory id and source type copied from the report's source filter. It is null when
        /// there is none, and ValidateState then treats the state as invalid.
        /// </summary>
        private SourceFilterData InventorySourceFilterData { get; set; }

        private void OnInventoryChanged()
        {
            BuildCriteria();
        }

        /// <summary>
        /// Order matters: the list is refreshed first, so BuildCriteria reads the Inventory that
        /// UpdateInventories kept or cleared.
        /// </summary>
        private void OnParkingChanged()
        {
            UpdateInventories();
            BuildCriteria();
        }

        /// <summary>
        /// Reads the rule and the source selection from the filter bound to the "Source" property
        /// of an InventoryReportFilter, looked up by reflection. Any missing link leaves Parking at
        /// Guid.Empty and the source data null. A new Parking triggers the list refresh while
        /// InventorySourceFilterData still holds the previous value, so the closing ValidateState
        /// is what evaluates the new source.
        /// </summary>
        private void Synchronize()
        {
            var newParking = Guid.Empty;
            SourceFilterData newInventorySourceFilterData = null;

            if (ReportFilter is InventoryReportFilter inventoryReportFilter)
            {
                var propertyInfo = typeof(InventoryReportFilter).GetProperty("Source");
                if (propertyInfo != null)
                {
                    var sourceFilter = inventoryReportFilter.GetFilter<InventorySourceFilter>(propertyInfo);
                    if (sourceFilter != null)
                    {
                        if (sourceFilter.Value is InventorySourceCriteria inventorySourceCriteria)
                        {
                            newParking = inventorySourceCriteria.MlpiRule;
                            newInventorySourceFilterData = new SourceFilterData(inventorySourceCriteria.Inventory, inventorySourceCriteria.SourceType);
                        }
                    }
                }
            }

            Parking = newParking;
            InventorySourceFilterData = newInventorySourceFilterData;

            ValidateState();
        }

        /// <summary>
        /// Rebuilds Inventories from the rule, keeping only completed, non-partial inventories. The
        /// selection is kept only if an inventory with the same Id is still listed; otherwise
        /// Inventory becomes null. Example: selected Id 3 and the rule now holds completed 2 and 3
        /// and partial 4, so the list becomes [2, 3] and Inventory is the new wrapper for 3.
        /// </summary>
        private void UpdateInventories()
        {
            var currentInventoryId = (short)-1;

            if (Inventory != null)
            {
                currentInventoryId = Inventory.Id;
            }

            m_inventories.Clear();

            InventoryItem newInventory = null;

            // When GetEntity returns null the list stays empty and Inventory is cleared.
            var mlpiRule = Proxy.EntityManager.GetEntity<IBOLprMlpiRule>(Parking);
            if (mlpiRule != null)
            {
                foreach (MlpiInventory inventory in mlpiRule.Inventories)
                {
                    if (inventory.InventoryStatus == InventoryStatus.Completed && !inventory.IsPartial)
                    {
                        var inventoryItem = new InventoryItem(inventory);
                        m_inventories.Add(inventoryItem);

                        if (inventory.Id == currentInventoryId)
                        {
                            newInventory = inventoryItem;
                        }
                    }
                }
            }

            // A kept selection is a new wrapper object, which is a different reference, so the
            // Inventory callback fires and BuildCriteria runs even though the Id is unchanged.
            Inventory = newInventory;
        }

        /// <summary>
        /// The state is valid only when an inventory with Id &gt;= 0 is chosen, source data exists,
        /// and the rule for the source type passes. Warnings are cleared on every call.
        /// </summary>
        protected override void ValidateState()
        {
            var inventoryComparisonCriteria = Value as InventoryComparisonCriteria;

            var newIsStateValid = false;
            Warnings.Clear();

            if (inventoryComparisonCriteria != null && inventoryComparisonCriteria.Inventory >= 0 && InventorySourceFilterData != null)
            {
                switch (InventorySourceFilterData.SourceType)
                {
                    // Source: Latest
                    case InventorySourceType.Latest:
                        // Latest: the chosen inventory must differ from Inventories.Last(), in the
                        // order the rule listed them. An empty list leaves the state invalid.
                        // Example: list [2, 5, 9] with selection 9 is invalid, and selection 5 is
                        // valid.
                        if (Inventories.Count > 0)
                        {
                            newIsStateValid = Inventories.Last().Id != inventoryComparisonCriteria.Inventory;
                        }
                        break;
                    // Source: Specific
                    case InventorySourceType.Specific:
                        // Specific: if the source inventory id is not among the listed
                        // inventories, the filter is un-applied. Validity still depends only on
                        // the two ids differing.
                        if (Inventories.Where(i => (i.Id == InventorySourceFilterData.InventoryId)).Count() == 0)
                        {
                            IsApplied = false;
                        }
                        newIsStateValid = InventorySourceFilterData.InventoryId != inventoryComparisonCriteria.Inventory;
                        break;
                    // Source: Untagged reads
                    case InventorySourceType.UntaggedReads:
                        // Untagged reads: a localized warning is added and the state stays
                        // invalid.
                        Warnings.Add(new Warning(Title, TLanguage.GetString(4896)));
                        break;
                    default:
                        // Any other source type throws.
                        throw new ArgumentOutOfRangeException();
                }
            }


            IsStateValid = newIsStateValid;
        }

        /// <summary>
        /// Dependency-property metadata takes static callbacks, so each callback forwards to the
        /// instance that changed.
        /// </summary>
        private static void OnPropertyInventoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is InventoryComparisonFilter filter)
            {
                filter.OnInventoryChanged();
            }
        }

        private static void OnPropertyParkingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is InventoryComparisonFilter filter)
            {
                filter.OnParkingChanged();
            }
        }

        /// <summary>
        /// Refreshes Inventories when any update in the batch is a relations-data change of the
        /// current parking rule. One matching update is enough, and other updates are ignored.
        /// </summary>
        private void OnProxyEntityInvalidated(object sender, Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityInvalidatedEventArgs e)
        {
            var invalidateInventories = false;

            foreach (var update in e.Updates)
            {
                if (update.EntityType == EntityType.LprMlpiRule &&
                    update.EntityGuid == Parking &&
                    update.IsFlagSet(ValidFlags.RelationsData))
                {
                    invalidateInventories = true;
                    break;
                }
            }

            if (invalidateInventories)
            {
                UpdateInventories();
            }
        }

        private void OnItem_IsCheckedChanged(object sender, EventArgs e)
        {
            BuildCriteria();
        }

        private void OnReportFilter_FilterValueChanged(object sender, EventArgs e)
        {
            Synchronize();
        }

        /// <summary>
        /// Detaches from the proxy and the report filter only on explicit disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                UnsubscribeProxy();

                if (ReportFilter is ReportFilterBase reportFilter)
                {
                    reportFilter.FilterValueChanged -= OnReportFilter_FilterValueChanged;
                }
            }
        }

        /// <summary>
        /// Pairs a display name, looked up once at construction from a resource id, with the action
        /// it stands for.
        /// </summary>
        public sealed class ActionItem
        {
            private readonly MlpiAction m_action;

            public string Name { get; private set; }
            public MlpiAction Action { get { return m_action; } }

            public ActionItem(int resourceId, MlpiAction action)
            {
                Name = TLanguage.GetString(resourceId);
                m_action = action;
            }
        }

        /// <summary>
        /// Immutable snapshot of the source filter's inventory id and source type, read by
        /// ValidateState.
        /// </summary>
        private sealed class SourceFilterData
        {
            internal short InventoryId { get; private set; }
            internal InventorySourceType SourceType { get; private set; }

            internal SourceFilterData(short inventoryId, InventorySourceType sourceType)
            {
                InventoryId = inventoryId;
                SourceType = sourceType;
            }
        }


        /// <summary>
        /// Checkable tree node for an action that can hold children. A parent's check state is
        /// pushed down to all of its children. A user-driven change on a child makes the parent
        /// recompute its state: all checked or all unchecked sets the parent to match without
        /// raising IsCheckedChanged, and a mix sets IsPartialyChecked. This filter adds its items
        /// without children.
        /// </summary>
        public class MlpiActionTreeItem : DependencyObject, IDisposable
        {
            bool m_disposed = false;
            private readonly ICollectionView m_childrenView;
            /// <summary>
            /// True while InternalCheck sets IsChecked, so OnIsCheckedChanged does not notify
            /// listeners of changes coming from a parent or from the children.
            /// </summary>
            private bool m_isInternalCheck;
            private readonly ObservableCollection<MlpiActionTreeItem> m_children = new ObservableCollection<MlpiActionTreeItem>();

            public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(
                nameof(IsChecked),
                typeof(bool),
                typeof(MlpiActionTreeItem),
                new PropertyMetadata(false, OnPropertyIsCheckedChanged));

            private static readonly DependencyPropertyKey IsPartialyCheckedPropertyKey = DependencyProperty.RegisterReadOnly(
                nameof(IsPartialyChecked),
                typeof(bool),
                typeof(MlpiActionTreeItem),
                new PropertyMetadata(false));

            private static readonly DependencyPropertyKey NamePropertyKey = DependencyProperty.RegisterReadOnly(
                nameof(Name),
                typeof(string),
                typeof(MlpiActionTreeItem),
                new PropertyMetadata(String.Empty));
            public static readonly DependencyProperty NameProperty = NamePropertyKey.DependencyProperty;

            /// <summary>
            /// Children collection.
            /// </summary>
            public ObservableCollection<MlpiActionTreeItem> Children
            {
                get { return m_children; }
            }

            /// <summary>
            /// Exposed children view, sorted by name.
            /// </summary>
            public ICollectionView ChildrenView
            {
                get { return m_childrenView; }
            }

            /// <summary>
            /// Indicates wether or not the component is checked
            /// </summary>
            public bool IsChecked
            {
                get => (bool)GetValue(IsCheckedProperty);
                set => SetValue(IsCheckedProperty, value);
            }

            /// <summary>
            /// Indicates wether a node is partially checked.
            /// </summary>
            public bool IsPartialyChecked
            {
                get => (bool)GetValue(IsPartialyCheckedPropertyKey.DependencyProperty);
                private set => SetValue(IsPartialyCheckedPropertyKey, value);
            }

            /// <summary>
            /// Display name of the action.
            /// </summary>
            public string Name
            {
                get => (string)GetValue(NamePropertyKey.DependencyProperty);
                private set => SetValue(NamePropertyKey, value);
            }

            /// <summary>
            /// Associated action.
            /// </summary>
            public ActionItem Action { get; private set; }

            public MlpiActionTreeItem(string name, ActionItem action)
            {
                Name = name;
                Action = action;

                // Children (and view);
                m_childrenView = CollectionViewSource.GetDefaultView(m_children);
                // Sorts children by the registered name of the Name dependency property.
                m_childrenView.SortDescriptions.Add(new SortDescription(NameProperty.Name, ListSortDirection.Ascending));

                // Changes
                m_children.CollectionChanged += OnChildrenCollectionChanged;
            }

            public override string ToString()
            {
                Type ownerType = GetType();

                return string.Format("{0}: {1}", ownerType.Name, Name);
            }

            /// <summary>
            /// Example: child A checked and child B unchecked means neither count equals 2, so
            /// IsPartialyChecked becomes true and IsChecked is unchanged. With no children both
            /// counts equal 0, so the first case applies and the node is checked.
            /// </summary>
            private void EvaluatePartialCheck()
            {
                var partialCheckTriggered = false;
                var childrenCountTotal = m_children.Count;
                var checkedChildrenCount = m_children.Count(i => i.IsChecked);
                var unCheckedChildrenCount = m_children.Count(i => !i.IsChecked);

                // Case 1: All checked
                if (checkedChildrenCount == childrenCountTotal)
                {
                    InternalCheck(true);
                }
                // Case 2: All unchecked
                else if (unCheckedChildrenCount == childrenCountTotal)
                {
                    InternalCheck(false);
                }
                // Case 3: Some checked.
                else
                {
                    partialCheckTriggered = true;
                }

                //notify
                IsPartialyChecked = partialCheckTriggered;
            }

            /// <summary>
            /// The property callback runs synchronously inside SetValue, so resetting the flag
            /// afterwards silences only the change made here.
            /// </summary>
            protected void InternalCheck(bool value)
            {
                m_isInternalCheck = true;
                IsChecked = value;
                m_isInternalCheck = false;
            }

            /// <summary>
            /// Children are updated before the internal-check test, so propagation happens for both
            /// user and internal changes. Children are set internally and raise no events back to
            /// this parent. Only a user-driven change clears IsPartialyChecked and raises
            /// IsCheckedChanged.
            /// </summary>
            protected virtual void OnIsCheckedChanged()
            {
                // Propagate to children.
                foreach (var child in Children)
                {
                    child.InternalCheck(IsChecked);
                }

                if (m_isInternalCheck)
                {
                    return;
                }

                // Initialize partial check.
                IsPartialyChecked = false;

                // Notify.
                if (IsCheckedChanged != null)
                {
                    IsCheckedChanged(this, EventArgs.Empty);
                }
            }

            public event EventHandler IsCheckedChanged;

            private static void OnPropertyIsCheckedChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
            {
                if (dep is MlpiActionTreeItem treeItem)
                {
                    treeItem.OnIsCheckedChanged();
                }
            }

            /// <summary>
            /// Subscribes to each added child's IsCheckedChanged and unsubscribes removed ones.
            /// Only Add and Remove actions are handled.
            /// </summary>
            private void OnChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (MlpiActionTreeItem item in e.NewItems)
                        {
                            item.IsCheckedChanged += OnChildItem_IsCheckedChanged;
                        }
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        foreach (MlpiActionTreeItem item in e.OldItems)
                        {
                            item.IsCheckedChanged -= OnChildItem_IsCheckedChanged;
                        }
                        break;
                }
            }

            private void OnChildItem_IsCheckedChanged(object sender, EventArgs e)
            {
                EvaluatePartialCheck();
            }

            #region Disposable implementation

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Once disposed, children added later are no longer subscribed. Repeated calls do
            /// nothing further.
            /// </summary>
            public virtual void Dispose(bool disposing)
            {
                if (m_disposed == false)
                {
                    if (disposing)
                    {
                        m_children.CollectionChanged -= OnChildrenCollectionChanged;
                    }
                }

                m_disposed = true;
            }

            #endregion
        }
    }
}
