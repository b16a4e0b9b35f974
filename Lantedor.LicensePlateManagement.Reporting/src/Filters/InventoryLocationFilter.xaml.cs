/*
 * Lets the user pick parking spots for an inventory report as a checkable tree of rule, zones and
 * spots, and turns the checked spots into an InventoryLocationCriteria of location Guids. The rule
 * comes from the sibling InventorySourceFilter, read again on attach, on value initialization and
 * on every value change of the parent report filter; only a real change of Parking rebuilds the
 * tree. Each tree item raises IsCheckedChanged to both its parent item and this filter. A click
 * therefore updates partial states upward and rebuilds the criteria at each level.
 * m_unsubcribeItems holds every item built, so the next rebuild can unhook and dispose them.
 */
namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Interfaces.LicensePlateManagement;
    using Lantedor.Platform.Windows.Controls.Filters;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;

    /// <summary>
    /// Interaction logic for InventoryLocationFilter.xaml
    /// </summary>
    public partial class InventoryLocationFilter : FilterBase
    {
        #region Dependency properties definition

        /// <summary>
        /// Parking dependency property unique identifier.
        /// </summary>
        private static readonly DependencyPropertyKey ParkingPropertyKey = DependencyProperty.RegisterReadOnly("Parking", typeof(Guid), typeof(InventoryLocationFilter), new PropertyMetadata(Guid.Empty, OnPropertyParkingChanged));

        /// <summary>
        /// Gets the parking
        /// </summary>
        public Guid Parking
        {
            get { return (Guid)GetValue(ParkingPropertyKey.DependencyProperty); }
            // Writing through the key keeps Parking read-only to outside code; only Synchronize
            // assigns it, and WPF runs OnPropertyParkingChanged only when the new Guid differs
            // from the current one.
            private set { SetValue(ParkingPropertyKey, value); }
        }

        #endregion

        #region Ctor

        #region Public methods

        /// <summary>
        /// Default constructor.
        /// </summary>
        public InventoryLocationFilter()
        {
            this.InitializeComponent();
            // Stays invalid until BuildCriteria finds at least one checked spot.
            this.IsStateValid = false;
        }

        #endregion

        #endregion

        #region Nested structures

        /// <summary>
        /// TreeItem
        /// </summary>
        public class TreeItem : DependencyObject, IDisposable
        {
            #region Dependency properties definition

            /// <summary>
            /// IsChecked dependency property unique identifier.
            /// </summary>
            public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(TreeItem), new PropertyMetadata(false, OnPropertyIsCheckedChanged));

            /// <summary>
            /// IsPartialyChecked dependency property unique identifier.
            /// </summary>
            private static readonly DependencyPropertyKey IsPartialyCheckedPropertyKey = DependencyProperty.RegisterReadOnly("IsPartialyChecked", typeof(bool), typeof(TreeItem), new PropertyMetadata(false));

            /// <summary>
            /// Name dependency property unique identifier.
            /// </summary>
            private static readonly DependencyPropertyKey NamePropertyKey = DependencyProperty.RegisterReadOnly("Name", typeof(string), typeof(TreeItem), new PropertyMetadata(string.Empty));

            /// <summary>
            /// Name dependency property unique identifier.
            /// </summary>
            public static readonly DependencyProperty NameProperty = NamePropertyKey.DependencyProperty;

            #endregion

            #region Fields

            /// <summary>
            /// Adding or removing a child here hooks or unhooks its IsCheckedChanged through
            /// OnChildrenCollectionChanged, which is how partial checking reaches the parent.
            /// </summary>
            private readonly ObservableCollection<TreeItem> m_children = new ObservableCollection<TreeItem>();
            private bool m_disposed;
            /// <summary>
            /// Default view of m_children, sorted by Name; names are strings, so a spot named "10"
            /// sorts before one named "9".
            /// </summary>
            private readonly ICollectionView m_childrenView;
            /// <summary>
            /// True only while InternalCheck is assigning IsChecked; OnIsCheckedChanged reads it to
            /// tell cascaded or evaluated changes apart from direct ones.
            /// </summary>
            private bool m_isInternalCheck;

            #endregion

            #region Properties

            /// <summary>
            /// Gets the children
            /// </summary>
            public ObservableCollection<TreeItem> Children
            {
                get { return m_children; }
            }

            /// <summary>
            /// Gets the children view
            /// </summary>
            public ICollectionView ChildrenView
            {
                get { return m_childrenView; }
            }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is checked
            /// </summary>
            public bool IsChecked
            {
                get { return (bool)GetValue(IsCheckedProperty); }
                set { SetValue(IsCheckedProperty, value); }
            }

            /// <summary>
            /// Gets a value indicating whether this instance is partialy checked
            /// </summary>
            public bool IsPartialyChecked
            {
                get { return (bool)GetValue(IsPartialyCheckedPropertyKey.DependencyProperty); }
                private set { SetValue(IsPartialyCheckedPropertyKey, value); }
            }

            /// <summary>
            /// Gets the name
            /// </summary>
            public string Name
            {
                get { return (string)GetValue(NamePropertyKey.DependencyProperty); }
                private set { SetValue(NamePropertyKey, value); }
            }

            #endregion

            #region Ctor

            #region Public methods

            #region Constructor

            /// <summary>
            /// Default constructor
            /// </summary>
            /// <param name="name">Name of the tree item</param>
            public TreeItem(string name)
            {
                Name = name;
                // GetDefaultView gives the view WPF shares for this collection, so the sort added
                // next applies wherever the default view of Children is shown.
                m_childrenView = CollectionViewSource.GetDefaultView(m_children);
                m_childrenView.SortDescriptions.Add(new SortDescription(NameProperty.Name, ListSortDirection.Ascending));
                // Hooked in the constructor, so every child later added through Children takes
                // part in this item's partial-check evaluation.
                m_children.CollectionChanged += OnChildrenCollectionChanged;
            }

            #endregion

            #region ToString()

            /// <summary>
            /// Example: a spot named 12 gives "RowItem: 12", since the runtime type is used rather
            /// than TreeItem.
            /// </summary>
            public override string ToString()
            {
                Type t = GetType();
                return string.Format("{0}: {1}", t.Name, Name);
            }

            #endregion

            #endregion

            #endregion

            #region Events

            /// <summary>
            /// Raised when IsChecked property changes
            /// </summary>
            public event EventHandler IsCheckedChanged;

            #endregion

            #region Methods

            #region Private methods

            /// <summary>
            /// Sets the parent from its children: all checked sets it checked, all unchecked sets
            /// it unchecked, a mix or a partly checked child sets it partly checked. With no
            /// children, count is zero and both counts equal it; the first branch wins and the
            /// item becomes checked.
            /// </summary>
            private void EvaluatePartialCheck()
            {
                bool isPartiallyChecked = false;

                int count = m_children.Count;
                // Partly checked children fall in neither count. For example, a rule with zone A
                // fully checked and zone B partial has count 2, checked 1 and unchecked 0, so the
                // rule ends partial.
                int countIsChecked = m_children.Count((i) => i.IsChecked && !i.IsPartialyChecked);
                int countIsUnchecked = m_children.Count((i) => !i.IsChecked && !i.IsPartialyChecked);

                if (countIsChecked == count)
                {
                    // InternalCheck keeps this change from raising IsCheckedChanged, so the change
                    // is raised only once, below.
                    InternalCheck(true);
                }
                else if (countIsUnchecked == count)
                {
                    InternalCheck(false);
                }
                else
                {
                    isPartiallyChecked = true;
                }

                // Cleared in the all-checked and all-unchecked cases, so an item that was partial
                // shows a full state again once its children agree.
                IsPartialyChecked = isPartiallyChecked;

                // Lets the parent of this item work out its own state again.
                if (IsCheckedChanged != null)
                {
                    IsCheckedChanged(this, EventArgs.Empty);
                }
            }

            #endregion

            #region Protected methods

            /// <summary>
            /// Internal check of the control
            /// </summary>
            /// <param name="value">Check state</param>
            protected void InternalCheck(bool value)
            {
                // The flag covers only this item's own change callback; children reached by the
                // cascade are set through their own InternalCheck, so each level treats the change
                // as internal.
                m_isInternalCheck = true;
                IsChecked = value;
                m_isInternalCheck = false;
            }

            /// <summary>
            /// Notify IsChecked changed
            /// </summary>
            protected virtual void OnIsCheckedChanged()
            {
                // Runs from the IsChecked change callback, so IsChecked already holds the new
                // value here.
                foreach (var item in Children)
                {
                    if (!m_isInternalCheck)
                    {
                        // A user change sets the whole branch, even a child already in that state.
                        item.InternalCheck(!IsChecked);
                        // Only direct children have their partial flag cleared here; rows have no
                        // children and so are never partial.
                        item.IsPartialyChecked = false;
                    }

                    // Example: checking the rule with zone A unchecked and zone B already checked
                    // flips both zones to unchecked and back to checked, so each zone's callback
                    // pushes the value to its rows. Under the internal flag, only children whose
                    // value differs are changed.
                    item.InternalCheck(IsChecked);
                }

                // Cascaded and evaluated changes stop here, so they neither clear the partial flag
                // nor raise IsCheckedChanged; EvaluatePartialCheck raises the event once itself.
                if (m_isInternalCheck)
                {
                    return;
                }

                IsPartialyChecked = false;

                // Reached only for changes made outside InternalCheck, such as a click or
                // InitializeValue setting a row.
                if (IsCheckedChanged != null)
                {
                    IsCheckedChanged(this, EventArgs.Empty);
                }
            }

            #endregion

            #endregion

            #region Event handlers

            #region Property changed

            private static void OnPropertyIsCheckedChanged(DependencyObject dep, DependencyPropertyChangedEventArgs e)
            {
                TreeItem treeItem = dep as TreeItem;

                if (treeItem != null)
                {
                    treeItem.OnIsCheckedChanged();
                }
            }

            #endregion

            #region CollectionChanged

            private void OnChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // Only Add and Remove change subscriptions; other collection actions leave
                        // every child's hook as it is.
                        foreach (var item in e.NewItems)
                        {
                            ((TreeItem)item).IsCheckedChanged += OnChildItem_IsCheckedChanged;
                        }

                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (var item in e.OldItems)
                        {
                            ((TreeItem)item).IsCheckedChanged -= OnChildItem_IsCheckedChanged;
                        }

                        break;
                }
            }

            #endregion

            private void OnChildItem_IsCheckedChanged(object sender, EventArgs e)
            {
                // Any child change, direct or from the child's own evaluation, re-evaluates this
                // item, so a spot click climbs from zone to rule.
                EvaluatePartialCheck();
            }

            #endregion

            #region Implements IDisposable

            /// <summary>
            /// Dispose the control
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Performs actual disposing
            /// </summary>
            /// <param name="disposing">True if need disposing</param>
            public virtual void Dispose(bool disposing)
            {
                // m_disposed makes repeated calls do nothing; the only thing released is the hook
                // on this item's own child collection.
                if (!m_disposed)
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

        /// <summary>
        /// RowItem
        /// </summary>
        public sealed class RowItem : TreeItem
        {
            #region Properties

            /// <summary>
            /// Gets the row guid
            /// </summary>
            public Guid Guid { get; private set; }

            #endregion

            #region Ctor

            #region Public methods

            /// <summary>
            /// Default constructor
            /// </summary>
            /// <param name="guid">Guid of the row</param>
            /// <param name="name">Name of the row</param>
            public RowItem(Guid guid, string name) : base(name)
            {
                // This is the location UniqueId that BuildCriteria reports when the spot is
                // checked.
                Guid = guid;
            }

            #endregion

            #endregion
        }

        #endregion

        #region Fields
        /// <summary>
        /// Zone items keyed by the first location token, so all spots sharing that token go under
        /// one zone item.
        /// </summary>
        private readonly Dictionary<string, TreeItem> m_zones = new Dictionary<string, TreeItem>();
        /// <summary>
        /// Every spot row of the current tree; BuildCriteria scans only these, so zone and rule
        /// states never enter the criteria directly.
        /// </summary>
        private readonly List<RowItem> m_rows = new List<RowItem>();
        /// <summary>
        /// Every item built by OnParkingChanged (rule, zones and rows), so a rebuild can unhook and
        /// dispose all of them.
        /// </summary>
        private readonly List<TreeItem> m_unsubcribeItems = new List<TreeItem>();

        #endregion

        #region Methods

        #region Private methods

        /// <summary>
        /// Subscribe tree item event
        /// </summary>
        /// <param name="treeItem">Tree item to subscribe</param>
        private void SubscribeItem(TreeItem treeItem)
        {
            // Hooked before the item is added to a parent's Children, so for one event this
            // handler runs before the parent's evaluation; BuildCriteria reads only rows, so that
            // order does not change its result.
            treeItem.IsCheckedChanged += new EventHandler(OnItem_IsCheckedChanged);
            m_unsubcribeItems.Add(treeItem);
        }

        /// <summary>
        /// Unsubscribe tree items event
        /// </summary>
        private void UnsubscribeItems()
        {
            foreach (TreeItem treeItem in m_unsubcribeItems)
            {
                // A new delegate for the same method and target compares equal, so this removes
                // the one added in SubscribeItem.
                treeItem.IsCheckedChanged -= new EventHandler(OnItem_IsCheckedChanged);
            }
        }

        /// <summary>
        /// Dispose all the tree items
        /// </summary>
        private void DisposeItems()
        {
            foreach (TreeItem treeItem in m_unsubcribeItems)
            {
                // Each Dispose unhooks that item's own child collection.
                treeItem.Dispose();
            }
        }

        /// <summary>
        /// Build criteria
        /// </summary>
        private void BuildCriteria()
        {
            // Example: spots 12 and 13 of zone A checked and spot 1 of zone B not gives a list of
            // two Guids and a valid state; no spot checked gives an empty criteria with
            // IsStateValid false.
            List<Guid> locations = new List<Guid>();

            foreach (RowItem row in m_rows)
            {
                if (row.IsChecked) locations.Add(row.Guid);
            }

            Value = new InventoryLocationCriteria(locations);
            // Every rebuild marks the filter applied, including the one made by InitializeValue.
            IsApplied = true;
            IsStateValid = locations.Count > 0;
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// InitializeValue (overridden)
        /// </summary>
        protected override void InitializeValue()
        {
            // Read before Synchronize; Synchronize may rebuild the tree for a new parking but
            // leaves Value as it is.
            InventoryLocationCriteria inventoryLocationFilter = Value as InventoryLocationCriteria;

            // Make sure view is synchronized
            Synchronize();

            // Anything other than an InventoryLocationCriteria, null included, clears the value
            // and checks no spot.
            if (inventoryLocationFilter == null)
            {
                Value = null;
                return;
            }

            foreach (RowItem locationRow in m_rows)
            {
                // Each assignment counts as a direct change: it raises IsCheckedChanged, updates
                // zone and rule partial states and rebuilds the criteria. Saved Guids that match
                // no row are dropped by the final BuildCriteria.
                locationRow.IsChecked = inventoryLocationFilter.Locations.Contains(locationRow.Guid);
            }

            // Update the criteria and all the synchronized controls in designer mode.
            BuildCriteria();
        }

        /// <summary>
        /// OnAttached (overridden)
        /// </summary>
        protected override void OnAttached()
        {
            // Only a ReportFilterBase offers FilterValueChanged; without one, the parking is read
            // only here and in InitializeValue.
            ReportFilterBase reportFilterBase = ReportFilter as ReportFilterBase;

            // Subscribe to filter value changes
            if (reportFilterBase != null) reportFilterBase.FilterValueChanged += new EventHandler(OnReportFilter_FilterValueChanged);

            // Make sure view is synchronized
            Synchronize();
        }

        /// <summary>
        /// Synchronize the list with the selected parking
        /// </summary>
        private void OnParkingChanged()
        {
            // Old items are unhooked and disposed before the lists are cleared, since both loops
            // walk m_unsubcribeItems.
            UnsubscribeItems();
            DisposeItems();

            m_unsubcribeItems.Clear();
            m_zones.Clear();
            m_rows.Clear();

            // Parking is Guid.Empty when Synchronize found no source rule; a tree is built only
            // when the entity manager returns a rule.
            IBOLprMlpiRule mlpiRule = Proxy.EntityManager.GetEntity<IBOLprMlpiRule>(Parking);

            if (mlpiRule != null)
            {
                TreeItem treeItemParking = new TreeItem(mlpiRule.Name);

                SubscribeItem(treeItemParking);

                m_treeLocation.Items.Clear();
                m_treeLocation.Items.Add(treeItemParking);

                foreach (IMlpiLocation mlpiLocation in mlpiRule.Locations)
                {
                    // An explicit cast, so a location of any other type throws
                    // InvalidCastException.
                    var location = (MlpiLocation)mlpiLocation;

                    // We assume location are <zone>/<spot>
                    if (location.Tokens.Count == 2)
                    {
                        // Example: tokens A and 12 put spot 12 under zone A; a location with one
                        // or three tokens is skipped.
                        string zoneNumber = location.Tokens[0];
                        string spotNumber = location.Tokens[1];

                        TreeItem treeItemZone;
                        // A second location in the same zone reuses the existing zone item instead
                        // of adding a duplicate.
                        if (m_zones.ContainsKey(zoneNumber))
                        {
                            treeItemZone = m_zones[zoneNumber];
                        }
                        else
                        {
                            treeItemZone = new TreeItem(zoneNumber);

                            SubscribeItem(treeItemZone);

                            m_zones.Add(zoneNumber, treeItemZone);
                            treeItemParking.Children.Add(treeItemZone);
                        }

                        // New rows start unchecked, and building the tree does not call
                        // BuildCriteria; Value changes only on a later check or through
                        // OnReportFilter_FilterValueChanged.
                        RowItem locRow = new RowItem(location.UniqueId, spotNumber);
                        SubscribeItem(locRow);

                        // Added after SubscribeItem, and the add itself hooks the zone's
                        // evaluation of this row through CollectionChanged.
                        treeItemZone.Children.Add(locRow);
                        m_rows.Add(locRow);
                    }
                }
            }
        }

        /// <summary>
        /// Update the control UI.
        /// </summary>
        private void Synchronize()
        {
            // If any step below finds nothing, the parking becomes Guid.Empty.
            Guid newParking = Guid.Empty;

            // Get parking from parent inventory source
            if (ReportFilter != null)
            {
                // Reflection gets the Source property of InventoryReportFilter, which is passed to
                // GetFilter to find the InventorySourceFilter bound to it.
                PropertyInfo propertyInventory = typeof(InventoryReportFilter).GetProperty("Source");
                if (propertyInventory != null)
                {
                    AutoVuReportFilter reportFilterBase = ReportFilter as AutoVuReportFilter;

                    if (reportFilterBase != null)
                    {
                        InventorySourceFilter inventorySourceFilter = reportFilterBase.GetFilter<InventorySourceFilter>(propertyInventory);

                        if (inventorySourceFilter != null)
                        {
                            InventorySourceCriteria inventorySourceCriteria = inventorySourceFilter.Value as InventorySourceCriteria;

                            if (inventorySourceCriteria != null)
                            {
                                // The MLPI rule held in the source filter's current criteria
                                // becomes this filter's parking.
                                newParking = inventorySourceCriteria.MlpiRule;
                            }
                        }
                    }
                }
            }

            // Assigning an equal Guid runs no callback, so the tree is rebuilt only when the
            // parking really changes.
            Parking = newParking;
        }

        #endregion

        #region Event handlers

        #region Property changed

        private static void OnPropertyParkingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            InventoryLocationFilter ctl = d as InventoryLocationFilter;

            if (ctl != null)
            {
                ctl.OnParkingChanged();
            }
        }

        #endregion

        private void OnItem_IsCheckedChanged(object sender, EventArgs e)
        {
            // Runs once per level as an event climbs from spot to rule; each call rescans every
            // row, so the last call holds the final state.
            BuildCriteria();
        }

        private void OnReportFilter_FilterValueChanged(object sender, EventArgs e)
        {
            // Compared after Synchronize, so a value change in another filter that keeps the same
            // rule leaves checks and criteria untouched.
            Guid previousParking = Parking;

            Synchronize();

            if (Parking != previousParking)
            {
                if (IsApplied)
                {
                    // After a parking change the rebuilt tree is all unchecked, so this gives an
                    // empty criteria with an invalid state; a filter that is not applied drops its
                    // value.
                    BuildCriteria();
                }
                else
                {
                    Value = null;
                }
            }
        }

        #endregion

        #region Implements IDisposable

        /// <summary>
        /// Performs actual disposing
        /// </summary>
        /// <param name="disposing">True if need disposing</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                ReportFilterBase reportFilterBase = ReportFilter as ReportFilterBase;

                // Removes the handler added in OnAttached, so a disposed control no longer follows
                // the report filter.
                if (reportFilterBase != null) reportFilterBase.FilterValueChanged -= new EventHandler(OnReportFilter_FilterValueChanged);
            }
        }
        #endregion

        #endregion
    }
}
