/*
 * Provides the dashboard tile's control strip on top of the inherited Data, Workspace and Proxy
 * members. Initialize lets the base class store the workspace and proxy, binds each button and
 * menu item to a workspace command, then listens for entity invalidations on the proxy. Update
 * copies the plugin context through the base class, then derives the privilege and visibility
 * flags and passes the tile state to the cycling buttons. Picking an item in the content combo box
 * stops cycling on the selected layout state and makes that item current. Non-local entity
 * invalidations refresh the images of matching contents.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Lantedor.Platform.Interfaces.Tiles;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Synergis.Tiles.Plugins.Dashboard;
using Lantedor.Workspace;
using Lantedor.Workspace.Pages;
using Lantedor.Synergis.Windows.Data.FeatureManager;

namespace Lantedor.Synergis.Tiles.Plugins
{
    /// <summary>
    /// Widget for the TileDashboard
    /// </summary>
    public partial class TileWidget
    {
        #region Dependency properties

        /// <summary>
        /// Indicates if the client user has the privilege to start or stop tile sequence.
        /// </summary>
        public static readonly DependencyProperty CanStartStopSequenceProperty = DependencyProperty.Register(nameof(CanStartStopSequence), typeof(bool), typeof(TileWidget), new UIPropertyMetadata(false));

        /// <summary>
        /// Dependency property for <see cref="ShowBasicTileControls"/>.
        /// </summary>
        public static readonly DependencyProperty ShowBasicTileControlsProperty = DependencyProperty.Register(nameof(ShowBasicTileControls), typeof(bool), typeof(TileWidget), new UIPropertyMetadata(false));

        #endregion Dependency properties

        #region Public properties

        /// <summary>
        /// Indicates if the client user has the privilege to start or stop tile sequence.
        /// </summary>
        public bool CanStartStopSequence
        {
            get { return (bool)GetValue(CanStartStopSequenceProperty); }
            set { SetValue(CanStartStopSequenceProperty, value); }
        }

        /// <summary>
        /// Gets the priority of this instance.
        /// </summary>
        public override int Priority
        {
            // Replaces the base default of 0.
            get { return 20; }
        }

        /// <summary>
        /// Gets a value indicating whether basic tile controls are shown or not.
        /// </summary>
        public bool ShowBasicTileControls
        {
            get { return (bool)GetValue(ShowBasicTileControlsProperty); }
            set { SetValue(ShowBasicTileControlsProperty, value); }
        }

        #endregion Public properties

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TileWidget()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Protected methods

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // Runs whether or not disposing is true, so the finalizer path also detaches the
            // invalidation handler; base.Dispose then detaches the logged-off and content-group
            // handlers when disposing.
            UnsubscribeProxy();
            base.Dispose(disposing);
        }

        #endregion Protected methods

        #region Private event handlers

        /// Callback handler linked to the click of the button m_btnTracking.
        private void OnButtonArmTilesClicked(object sender, RoutedEventArgs e)
        {
            // Availability is checked again on every click, so the alarm tracking entry is hidden
            // or shown from the current feature state each time before the menu opens.
            if (!FeatureAvailabilityManager.Instance.IsAvailable(new[] { "FA3AC66D-8B8D-426E-8C3E-3B7E46576E48" }))
            {
                m_menuToggleAlarm.Visibility = Visibility.Collapsed;
            }
            else
            {
                m_menuToggleAlarm.Visibility = Visibility.Visible;
            }
            m_cmArmTiles.IsOpen = true;
        }

        /// <summary>
        /// Keeps the data context of the context menu in sync with the widget.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            m_cmArmTiles.DataContext = DataContext;
        }

        /// <summary>
        /// Callback handler linked to the click of the m_cbContentSelector.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="selectionChangedEventArgs"></param>
        private void OnContentSelectorComboSelectionChanged(
            object sender,
            System.Windows.Controls.SelectionChangedEventArgs selectionChangedEventArgs)
        {
            // Each guard below returns without side effects: no content group, no workspace or
            // active monitor, nothing selected, or the selection is already the group's current
            // content.
            if (Data == null)
            {
                return;
            }

            if (Workspace == null || ((IWorkspace)Workspace).ActiveMonitor == null)
            {
                return;
            }

            var contentSelected = m_cbContentSelector.SelectedItem as ITileContent;
            // The reference check makes a selection equal to Data.Current a no-op, so cycling is
            // not stopped and the layout is not marked dirty in that case.
            if (contentSelected == null || ReferenceEquals(Data.Current, contentSelected))
            {
                return;
            }

            var activeLayout = TileLayout.GetCurrent(Workspace);
            if (activeLayout != null)
            {
                // The layout is marked dirty even when it has no selected state and nothing else
                // changes.
                activeLayout.IsDirty = true;
            }

            var state = activeLayout?.SelectedState;
            if (state != null)
            {
                // A pause is logged only if the state was cycling and its content is a sequence
                // content.
                if (state.IsContentCycling)
                {
                    (state.Content as ISequenceContent)?.LogActivity(KnownActivityTypes.SequencePaused);
                }
                // Stops cycling whether or not it was running, then assigns the chosen item as the
                // group's current content.
                state.StopTileCycling();
                Data.Current = contentSelected;
                //Force persistence
                activeLayout.IsDirty = true;
            }
        }

        /// <summary>
        /// Proxy entity invalidated.
        /// </summary>
        private void OnProxyEntityInvalidated(object sender, Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityInvalidatedEventArgs e)
        {
            // Updates made locally are ignored, as are groups without contents.
            if (e.IsLocalUpdate
                || Data == null
                || Data.Contents == null)
            {
                return;
            }

            // Every update is compared with every content, so 2 updates and 3 contents give 6
            // checks; only entity contents whose guid matches are refreshed, and only when the
            // image or name flag is set.
            foreach (var update in e.Updates)
            {
                foreach (var content in Data.Contents)
                {
                    var entityContent = content as IEntityContent;
                    if (entityContent == null
                        || update.EntityGuid != entityContent.EntityGuid)
                    {
                        continue;
                    }

                    if (update.IsFlagSet(ValidFlags.Image)
                        || update.IsFlagSet(ValidFlags.Name))
                    {
                        content.UpdateImage();
                    }
                }
            }
        }

        #endregion Private event handlers

        /// <inheritdoc/>
        public override void Initialize(IWorkspace workspace)
        {
            // The base call throws ArgumentNullException for a null workspace and sets Workspace
            // and Proxy, which SubscribeProxy below depends on.
            base.Initialize(workspace);

            m_btnToggleExpandTile.Initialize(workspace, WorkspaceCommands.ToggleExpandTile);
            m_btnToggleFullscreenTile.Initialize(workspace, WorkspaceCommands.ToggleFullscreenTile);
            // Buttons with two commands take the single-tile command first, the all-tiles command
            // second and the workspace last.
            m_btnClearTile.Initialize(WorkspaceCommands.ClearTile, WorkspaceCommands.ClearAllTiles, workspace);
            m_btnNavigateBack.Initialize(workspace, WorkspaceCommands.NavigateBackTile);
            m_btnNavigateForward.Initialize(workspace, WorkspaceCommands.NavigateForwardTile);
            m_btnNavigateHome.Initialize(workspace, WorkspaceCommands.NavigateHomeTile);
            m_btnReload.Initialize(workspace, WorkspaceCommands.ReloadTile);
            m_btnTogglePack.Initialize(workspace, WorkspaceCommands.TogglePack);
            m_btnToggleStartStopCycling.Initialize(WorkspaceCommands.ToggleStartStopCycling, WorkspaceCommands.ToggleStartStopCyclingAll, workspace);
            m_btnPrevious.Initialize(WorkspaceCommands.GotoPrevContentInCycle, WorkspaceCommands.GotoPrevContentInCycleAll, workspace);
            m_btnNext.Initialize(WorkspaceCommands.GotoNextContentInCycle, WorkspaceCommands.GotoNextContentInCycleAll, workspace);
            m_menuToggleAlarm.Initialize(workspace, WorkspaceCommands.ToggleAlarmTracking);
            m_menuToggleEvent.Initialize(workspace, WorkspaceCommands.ToggleTracking);

            // Remove Icons from all tile widget tracking toggle since MenuItem is used for ContextMenu.
            m_menuToggleAlarm.Icon = null;
            m_menuToggleEvent.Icon = null;

            SubscribeProxy();
        }

        /// <inheritdoc />
        public override void Update(ITilePluginContext context)
        {
            // The context must not be null, because the base Update reads its members directly.
            base.Update(context);

            // Workspace is only set by Initialize, so Initialize must run before Update.
            CanStartStopSequence = Workspace.Privileges.HasPrivilege(Privilege.StartStopSequence);

            // Basic tile controls are hidden only when the page explicitly turns off the tile widget.
            ShowBasicTileControls = !(context?.Page?.ShowTileWidget == false);

            // The navigation and start/stop buttons get this tile's state as their command
            // parameter.
            m_btnNext.Parameter = context?.State;
            m_btnPrevious.Parameter = context?.State;
            m_btnToggleStartStopCycling.Parameter = context?.State;
        }

        /// <summary>
        /// Subscribes only when a proxy was obtained from the workspace during Initialize.
        /// </summary>
        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
            }
        }

        /// <summary>
        /// Proxy is still set here because the base Dispose does not clear it.
        /// </summary>
        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            }
        }
    }
}
