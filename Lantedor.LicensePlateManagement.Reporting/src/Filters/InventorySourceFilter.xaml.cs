/*
 * Lets the user choose an MLPI rule in an entity browser, a source type and, for a specific
 * source, one complete inventory, and publishes them as an InventorySourceCriteria. Selecting in
 * the browser loads m_rule and its list of complete inventories, then builds the criteria. Changes
 * to Inventory or SourceType rebuild it through their property callbacks. A data change of the
 * selected rule reported by the proxy reloads the inventory list. m_isUpdatingInventories keeps
 * that reload from switching the source type to Specific.
 */
namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Lantedor.Platform.Windows.Controls;
    using Lantedor.Platform.Windows.Controls.Filters;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
    using Lantedor.Synergis.Routables.Events;

    /// <summary>
    /// Interaction logic for InventorySourceFilter.xaml
    /// </summary>
    public partial class InventorySourceFilter : FilterBase
    {
        #region Dependency propertie definition

        /// <summary>
        /// Inventory dependency property unique identifier.
        /// </summary>
        public static readonly DependencyProperty InventoryProperty = DependencyProperty.Register("Inventory", typeof(InventoryItem), typeof(InventorySourceFilter), new PropertyMetadata(null, OnPropertyInventoryChanged));

        /// <summary>
        /// SourceType dependency property unique identifier.
        /// </summary>
        public static readonly DependencyProperty SourceTypeProperty = DependencyProperty.Register("SourceType", typeof(InventorySourceType), typeof(InventorySourceFilter), new PropertyMetadata(InventorySourceType.Latest, OnPropertySourceTypeChanged));

        #endregion

        #region Properties

        /// <summary>
        /// Gets the inventories
        /// </summary>
        public ReadOnlyObservableCollection<InventoryItem> Inventories { get; private set; }

        /// <summary>
        /// Gets or sets the inventory
        /// </summary>
        public InventoryItem Inventory
        {
            get { return (InventoryItem)GetValue(InventoryProperty); }
            set { SetValue(InventoryProperty, value); }
        }

        /// <summary>
        /// Gets or sets the source type
        /// </summary>
        public InventorySourceType SourceType
        {
            get { return (InventorySourceType)GetValue(SourceTypeProperty); }
            set { SetValue(SourceTypeProperty, value); }
        }

        #endregion

        #region Fields

        private readonly ObservableCollection<InventoryItem> m_inventories = new ObservableCollection<InventoryItem>();
        private IBOLprMlpiRule m_rule;
        private bool m_isUpdatingInventories;

        #endregion

        #region Ctor

        #region Public methods

        /// <summary>
        /// Default constructor.
        /// </summary>
        public InventorySourceFilter()
        {
            // Created before InitializeComponent, so the read-only wrapper exists when the XAML
            // loads; the auto-property raises no change notification.
            this.Inventories = new ReadOnlyObservableCollection<Filters.InventoryItem>(m_inventories);

            this.InitializeComponent();

            //Always maintain Filter Enabled
            IsApplied = true;
            // Invalid until BuildCriteria finds both a rule and a usable source.
            IsStateValid = false;
        }
        #endregion

        #endregion

        #region Methods

        #region Overridden methods

        /// <summary>
        /// Initialize (overridden)
        /// </summary>
        /// <param name="workspace">Workspace</param>
        public override void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            base.Initialize(workspace);

            // The browser shows a flat view of MLPI rules and allows only those to be selected; it
            // is configured before its own Initialize runs.
            m_entityBrowser.ViewType = typeof(Lantedor.Platform.Windows.Controls.EntityBrowserFlatView);
            m_entityBrowser.EntityTypes.Clear();
            m_entityBrowser.EntityTypes.Add(EntityType.LprMlpiRule);
            m_entityBrowser.SelectableEntityTypes.Clear();
            m_entityBrowser.SelectableEntityTypes.Add(EntityType.LprMlpiRule);
            m_entityBrowser.Initialize(workspace);
            // SubscribeProxy does nothing if Proxy is null at this point.
            SubscribeProxy();
        }

        /// <summary>
        /// Reset (overridden)
        /// </summary>
        public override void Reset()
        {
            // Only the browser is reset; m_rule, the inventory list and SourceType keep their
            // values.
            m_entityBrowser.Reset();
        }

        #endregion

        #region Private methods

        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                // Removed again by UnsubscribeProxy in Dispose.
                Proxy.EntityManager.EntityInvalidated += new EventHandler<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityInvalidatedEventArgs>(OnProxyEntityInvalidated);
            }
        }

        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated -= new EventHandler<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityInvalidatedEventArgs>(OnProxyEntityInvalidated);
            }
        }

        /// <summary>
        /// Build criteria
        /// </summary>
        private void BuildCriteria()
        {
            InventorySourceCriteria inventorySourceFilter = new InventorySourceCriteria();
            bool isValid = false;

            // Example: Latest with two complete inventories stores 0 and is valid, while Latest
            // with none stays invalid; Specific needs a selected Inventory and stores its Id;
            // UntaggedReads is valid on its own.
            switch (SourceType)
            {
                // Last complete inventory
                case InventorySourceType.Latest:
                    if (m_inventories.Count > 0)
                    {
                        inventorySourceFilter.Inventory = 0;
                        isValid = true;
                    }
                    break;
                // Specific complete inventory
                case InventorySourceType.Specific:
                    if (Inventory != null)
                    {
                        inventorySourceFilter.Inventory = Inventory.Id;
                        isValid = true;
                    }
                    break;
                // Untagged reads
                case InventorySourceType.UntaggedReads:
                    isValid = true;
                    break;
            }

            // The rule comes from the browser, so a criteria is built even with nothing selected;
            // IsStateValid then fails on Guid.Empty.
            inventorySourceFilter.MlpiRule = m_entityBrowser.SelectedEntity;
            inventorySourceFilter.SourceType = SourceType;

            // Value is replaced on every call, even when the state is invalid.
            Value = inventorySourceFilter;
            IsStateValid = isValid && inventorySourceFilter.MlpiRule != Guid.Empty;
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// InitializeValue (overridden)
        /// </summary>
        protected override void InitializeValue()
        {
            bool needReload = true;
            InventorySourceCriteria inventorySourceCilter = Value as InventorySourceCriteria;

            if (inventorySourceCilter != null)
            {
                // If the entity manager no longer returns the saved rule, the browser is only
                // refreshed and the saved criteria is not applied.
                m_rule = Proxy.EntityManager.GetEntity<IBOLprMlpiRule>(inventorySourceCilter.MlpiRule);

                if (m_rule != null)
                {
                    needReload = false;
                    // The saved rule is inserted into the browser before it is selected.
                    m_entityBrowser.InsertEntities(new List<Guid>() { inventorySourceCilter.MlpiRule });
                    m_entityBrowser.SelectEntity(inventorySourceCilter.MlpiRule);

                    // Setting SourceType rebuilds the criteria through its callback.
                    SourceType = inventorySourceCilter.SourceType;

                    // Need to refresh the Inventories after entities changes
                    if (inventorySourceCilter.SourceType == InventorySourceType.Specific)
                    {
                        // The search uses whatever m_inventories holds at this point; if no loaded
                        // inventory has the saved Id, Inventory keeps its current value.
                        foreach (InventoryItem inventory in m_inventories)
                        {
                            if (inventory.Id == inventorySourceCilter.Inventory)
                            {
                                // This assignment runs OnInventoryChanged, which keeps Specific
                                // and rebuilds the criteria.
                                Inventory = inventory;
                                break;
                            }
                        }
                    }
                }
            }

            if (needReload)
            {
                m_entityBrowser.Refresh();
            }
        }

        /// <summary>
        /// Reset the Live/Specific Inventory Radio Buttons
        /// </summary>
        private void OnInventoryChanged()
        {
            // Choosing an inventory implies Specific, but during a list reload the chosen type
            // stays.
            if (!m_isUpdatingInventories)
            {
                // If this changes SourceType, its callback builds the criteria, and the call below
                // builds it again.
                SourceType = InventorySourceType.Specific;
            }
            BuildCriteria();
        }

        /// <summary>
        /// Update the filter when source type changes
        /// </summary>
        private void OnSourceTypeChanged()
        {
            BuildCriteria();
        }

        /// <summary>
        /// Update the inventory list
        /// </summary>
        private void UpdateInventories()
        {
            // -1 when nothing is selected, so no loaded inventory is reselected unless one has
            // that Id.
            short previousInventory = -1;
            if (Inventory != null)
            {
                previousInventory = Inventory.Id;
            }

            // Clearing the list before Inventory is replaced fires OnInventoryChanged. While the
            // list reloads, the source type is kept as it is.
            m_isUpdatingInventories = true;
            m_inventories.Clear();
            InventoryItem itemInventory = null;

            if (m_rule != null)
            {
                // Only complete inventories are listed, so Latest is valid only when the rule has
                // at least one.
                foreach (MlpiInventory mlpiInventory in m_rule.Inventories.Cast<MlpiInventory>().Where(i => i.InventoryStatus == Lantedor.Synergis.Common.Interfaces.XmlBusinessObject.InventoryStatus.Complete))
                {
                    InventoryItem inventory = new InventoryItem(mlpiInventory);
                    m_inventories.Add(inventory);

                    if (mlpiInventory.Id == previousInventory)
                    {
                        // Example: if inventory 3 was selected and is still complete after the
                        // reload, its new item is selected again; if 3 is gone or no longer
                        // complete, Inventory becomes null.
                        itemInventory = inventory;
                    }
                }
            }

            // Assigned while the flag is still set, so the change callback rebuilds the criteria
            // without forcing Specific.
            Inventory = itemInventory;
            m_isUpdatingInventories = false;
        }

        #endregion

        #region Methods

        #region Event handlers

        #region Property changed

        private static void OnPropertyInventoryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            InventorySourceFilter ctl = d as InventorySourceFilter;

            if (ctl != null)
            {
                ctl.OnInventoryChanged();
            }
        }

        private static void OnPropertySourceTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            InventorySourceFilter ctl = d as InventorySourceFilter;

            if (ctl != null)
            {
                ctl.OnSourceTypeChanged();
            }
        }

        #endregion

        private void OnProxyEntityInvalidated(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityInvalidatedEventArgs e)
        {
            if (m_rule == null)
            {
                // Nothing is loaded until a rule is chosen, so there is nothing to refresh.
                return;
            }

            bool updateNeeded = false;
            Guid entityGuid = m_rule.EntityGuid;

            foreach (EventUpdateData update in e.Updates)
            {
                // Only a data change of the selected rule counts, and one match is enough.
                if ((update.EntityType == EntityType.LprMlpiRule) && (update.EntityGuid == entityGuid) && update.IsFlagSet(ValidFlags.DataChanged))
                {
                    updateNeeded = true;
                    break;
                }
            }

            if (updateNeeded)
            {
                // The reload rebuilds the criteria only if Inventory changes as a result.
                UpdateInventories();
            }
        }

        private void OnEntityBrowser_SelectionChanged(object sender, EventArgs e)
        {
            Guid selectedParking = m_entityBrowser.SelectedEntity;

            // m_rule must be set before UpdateInventories reads it, and the list must be loaded
            // before BuildCriteria checks its count for Latest.
            m_rule = Proxy.EntityManager.GetEntity<IBOLprMlpiRule>(selectedParking);
            UpdateInventories();
            BuildCriteria();
        }

        /// <summary>
        /// UpdateSummary (overridden)
        /// </summary>
        protected override void UpdateSummary()
        {
            // Falls back to a localized resource text when no rule is chosen or the rule's name is
            // empty.
            if (m_rule != null && !string.IsNullOrEmpty(m_rule.Name))
            {
                Summary = m_rule.Name;
            }
            else
            {
                Summary = TLanguage.GetString(5712);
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
                UnsubscribeProxy();

                if (m_entityBrowser != null)
                {
                    m_entityBrowser.Dispose();
                    // Nulled after disposing, so a repeated Dispose skips the browser.
                    m_entityBrowser = null;
                }
            }
        }

        #endregion

        #endregion Event handlers

        #endregion
    }
}
