namespace Lantedor.Platform.Windows.Controls.DrillDown
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Input;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Interfaces.DrillDown;
    using Lantedor.Sentinel.Common.Config.Define;
    using Lantedor.Sentinel.Common.Enumerations;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Routables.Events;
    using Lantedor.Synergis.Windows.Data.Interfaces;
    using Lantedor.Sentinel.Common;
    using System.Collections.Generic;
    using Lantedor.Platform.Windows.Controls;
    using Lantedor.Synergis.Windows.Controls;
    using Lantedor.Platform.Interfaces;
    using Lantedor.Platform.Windows.Controls;
    /// <summary>
    /// Interaction logic for DrillDownTreeView.xaml
    /// </summary>
    public partial class DrillDownTreeView : TreeView, IDisposable
    {
        #region Events

        /// <summary>
        /// Occurs when config is modified.
        /// </summary>
        public event EventHandler ConfigurationModified;

        /// <summary>
        /// Occurs when an entity is double clicked.
        /// </summary>
        public event Action<Guid> EntityDoubleClick;

        /// <summary>
        /// Occurs when an entity population is completed.
        /// </summary>
        public event EventHandler PopulationCompleted;

        /// <summary>
        /// Occurs when the selection is changed in the tree view.
        /// </summary>
        public event Action<DrillDownTreeNode> SelectionChanged;

        #endregion

        #region Members

        /// <summary>
        /// Holds the drilldown built for the current entity type; it is replaced only when the
        /// entity type changes, and null until a configuration service creates one.
        /// </summary>
        private IDrillDown m_currentDrillDown;
        private IBOEntity m_currentEntity;
        /// <summary>
        /// Starts at the enum default, so an entity whose type equals that default will not trigger
        /// creation of a drilldown on the first populate.
        /// </summary>
        private EntityType m_currentEntityType;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether [node can be edited].
        /// </summary>
        public bool CanEdit
        {
            // Every modifying check first asks whether the current entity may be modified at all,
            // then whether the selected node allows the specific action; false whenever no
            // drilldown exists.
            get { return m_currentDrillDown != null && m_currentDrillDown.CanModifyEntity(m_currentEntity, SelectedNode) && m_currentDrillDown.CanEdit(SelectedNode); }
        }

        /// <summary>
        /// Gets a value indicating whether [node can be insert].
        /// </summary>
        public bool CanInsert
        {
            get { return m_currentDrillDown != null && m_currentDrillDown.CanModifyEntity(m_currentEntity, SelectedNode) && m_currentDrillDown.CanInsert(SelectedNode); }
        }

        /// <summary>
        /// Gets a value indicating whether [node can navigate to].
        /// </summary>
        public bool CanNavigateTo
        {
            get { return m_currentDrillDown != null && m_currentDrillDown.CanNavigateTo(SelectedNode); }
        }

        /// <summary>
        /// Gets a value indicating whether [node can be removed].
        /// </summary>
        public bool CanRemove
        {
            get { return m_currentDrillDown != null && m_currentDrillDown.CanModifyEntity(m_currentEntity, SelectedNode) && m_currentDrillDown.CanRemove(SelectedNode); }
        }

        /// <summary>
        /// Gets the parent root context.
        /// </summary>
        private IDrillDownTreeNode Root
        {
            get
            {
                if (m_currentDrillDown != null)
                    return m_currentDrillDown.Root;
                return null;
            }
        }

        /// <summary>
        /// Gets the current drilldown entity.
        /// </summary>
        public IBOEntity CurrentEntity
        {
            get { return m_currentEntity; }
        }

        /// <summary>
        /// Gets the current drilldown proxy.
        /// </summary>
        protected IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets the Workspace
        /// </summary>
        protected IWorkspace Workspace { get; private set; }


        /// <summary>
        /// Gets the currently selected <see cref="DrillDownTreeNode"/>
        /// </summary>
        public DrillDownTreeNode SelectedNode
        {
            // Null when nothing is selected or when the selected item is not a DrillDownTreeNode;
            // the drilldown receives that null as is.
            get { return SelectedItem as DrillDownTreeNode; }
        }

        /// <summary>
        /// Sets whether to listen to proxy events.
        /// </summary>
        public bool IsListeningToProxyEvents
        {
            // Write-only; setting it before the first populate has no effect, since there is no
            // drilldown to subscribe yet.
            set
            {
                if (m_currentDrillDown != null)
                    m_currentDrillDown.SubscribeToProxy(value);
            }
        }
        #endregion

        /// <summary>
        /// Gets the Nodes.
        /// </summary>
        public ObservableCollection<IDrillDownTreeNode> Nodes
        {
            get
            {
                // Throws when read before a drilldown has been created, unlike the other members,
                // which check for null.
                return m_currentDrillDown.Nodes;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DrillDownTreeView"/> class.
        /// </summary>
        public DrillDownTreeView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // Handlers are detached before disposing so the released drilldown keeps no reference
            // back to this control.
            if (m_currentDrillDown != null)
            {
                UnsubscribeDrillDown();
                m_currentDrillDown.Dispose();
                m_currentDrillDown = null;
            }
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected void Dispose(bool disposing)
        {
            // Disposes without detaching handlers or clearing the field, so the field still refers
            // to the disposed drilldown afterwards.
            if (disposing && m_currentDrillDown != null)
                m_currentDrillDown.Dispose();
        }


        /// <summary>
        /// Called when current drilldown is modified.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void OnCurrentDrillDownModified(object sender, EventArgs e)
        {
            FireConfigurationModified();
        }

        /// <summary>
        /// Called when current drilldown population is completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void OnCurrentDrillDownPopulationCompleted(object sender, EventArgs e)
        {
            FirePopulationCompleted();
        }

        /// <summary>
        /// Called when tree view is double clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        void OnTreeViewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var node = SelectedNode as EntityDrillDownTreeNode;
            // Navigation needs a subscriber, an entity node and a node type that allows it.
            if (EntityDoubleClick != null && node != null && node.CanNavigateTo)
            {
                // A non-empty override guid redirects navigation away from the node's own entity.
                if (node.OverrideGotoEntityGuid != Guid.Empty)
                {
                    EntityDoubleClick(node.OverrideGotoEntityGuid);
                }
                else
                {
                    EntityDoubleClick(node.EntityGuid);
                }
            }

            // Action nodes are edited instead of navigated to; both checks run, since a node is
            // never both types here.
            var actionNode = SelectedNode as ActionDrillDownTreeNode;
            if (actionNode != null && actionNode.CanNavigateTo)
            {
                m_currentDrillDown?.Edit(actionNode);

            }


        }
        void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<Object> e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(SelectedNode);
            }
        }

        /// <summary>
        /// Ends the edit.
        /// </summary>
        public void EndEdit()
        {
            m_currentDrillDown?.EndEdit();
        }

        /// <summary>
        /// Called when an entity is invalidated.
        /// </summary>
        /// <param name="oEvent">The operation.</param>
        /// <param name="fLocalUpdate">if set to <c>true</c> [local update].</param>
        /// <param name="fIsLast">if set to <c>true</c> [is last].</param>
        public void EntityInvalidated(EventUpdateData oEvent, bool fLocalUpdate, bool fIsLast)
        {
            if (m_currentDrillDown != null)
            {
                // The drilldown decides whether the event concerns it; a rebuild reloads the whole
                // tree from the stored entity.
                if (m_currentDrillDown.UpdateNeeded(oEvent, fLocalUpdate, fIsLast))
                {
                    Populate(m_currentEntity);
                }
            }

        }

        /// <summary>
        /// Initializes the DrillDown with
        /// </summary>
        /// <param name="workspace"></param>
        public void Initialize(IWorkspace workspace)
        {
            Guard.ArgumentNotNull(workspace, "workspace");
            this.Workspace = workspace;
            // The proxy is cached from the workspace; it and the workspace must be set before
            // populate can create a drilldown.
            Proxy = workspace.Proxy;
        }

        /// <summary>
        /// Performs the edit.
        /// </summary>
        public void PerformEdit()
        {
            if (m_currentDrillDown != null)
                m_currentDrillDown.Edit(SelectedNode);
        }

        /// <summary>
        /// Performs the insert.
        /// </summary>
        public void PerformInsert()
        {
            if (m_currentDrillDown != null)
                m_currentDrillDown.Insert(SelectedNode);
        }

        /// <summary>
        /// Performs the remove.
        /// </summary>
        public void PerformRemove()
        {
            if (m_currentDrillDown != null)
                m_currentDrillDown.Remove(SelectedNode);
        }

        /// <summary>
        /// Populates the drilldown with the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public void Populate(IBOEntity entity)
        {

            // Stored even when null or deleted, and in that case nothing else changes and the
            // previous tree stays on screen.
            m_currentEntity = entity;
            if (m_currentEntity != null && !m_currentEntity.Deleted)
            {

                EntityType type = m_currentEntity.Type;

                // A drilldown is created per entity type, so entities of the same type reuse the
                // existing instance.
                if ((type != m_currentEntityType))
                {
                    m_currentEntityType = type;

                    // There was a modification of the drilldown tree or an entityType change - re-instantiate drilldown
                    if (m_currentDrillDown != null)
                    {
                        UnsubscribeDrillDown();
                        m_currentDrillDown.Dispose();
                        m_currentDrillDown = null;
                    }
                    // Without a workspace or configuration service the field stays null after
                    // disposal and the tree is left unchanged.
                    if (this.Workspace != null)
                    {
                        IConfigurationService service = this.Workspace.Services.Get<IConfigurationService>();
                        if (service != null)
                            m_currentDrillDown = service.CreateEntityDrillDown(m_currentEntity.Type);
                    }
                }

                if (m_currentDrillDown != null)
                {
                    m_currentDrillDown.CurrentEntity = entity;
                    // Unsubscribing first keeps repeated populates from attaching the same
                    // handlers more than once.
                    UnsubscribeDrillDown();
                    SubscribeDrillDown();
                    m_currentDrillDown.Reset();
                    // The drilldown itself is the single top-level item, which makes its root the
                    // tree's root.
                    var items = new ObservableCollection<IDrillDown>() { m_currentDrillDown };
                    ItemsSource = items;
                    TreeViewItem rootTreeViewItem = Root?.ToTreeViewItem();
                    if (rootTreeViewItem != null)
                        rootTreeViewItem.IsExpanded = true;
                }
            }
        }

        #region FireEvent...

        /// <summary>
        /// Fires the configuration modified.
        /// </summary>
        void FireConfigurationModified()
        {
            // Sends null instead of EventArgs.Empty, so handlers must not dereference the event
            // args.
            if (ConfigurationModified != null)
                ConfigurationModified(this, null);
        }

        /// <summary>
        /// Fires the population completed.
        /// </summary>
        void FirePopulationCompleted()
        {
            PopulationCompleted?.Invoke(this, EventArgs.Empty);
        }



        /// <summary>
        /// Subscribes the drill down.
        /// </summary>
        private void SubscribeDrillDown()
        {
            if (m_currentDrillDown != null)
            {
                m_currentDrillDown.Modified += OnCurrentDrillDownModified;
                m_currentDrillDown.PopulationCompleted += OnCurrentDrillDownPopulationCompleted;
            }
        }

        /// <summary>
        /// Uns the subscribe drill down.
        /// </summary>
        private void UnsubscribeDrillDown()
        {
            if (m_currentDrillDown != null)
            {
                m_currentDrillDown.Modified -= OnCurrentDrillDownModified;
                m_currentDrillDown.PopulationCompleted -= OnCurrentDrillDownPopulationCompleted;
            }
        }

        #endregion


    }
}
