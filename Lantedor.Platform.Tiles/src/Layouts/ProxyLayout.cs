/*
 * Binds a tile layout to the workspace's datastore proxy and turns proxy events into layout
 * changes. Initialize takes the proxy from the workspace, attaches handlers to its entity manager
 * and logon events, and computes LogicalId. Dispose detaches those same handlers. Entity
 * invalidations of the page's user task refresh LogicalId, entity removals clear the tiles that
 * show the removed entity, logon and logoff re-evaluate the online-dependent commands, and a
 * pending logoff is cancelled when the layout cannot close. Tile context actions are built from a
 * tile state and its monitor, then passed to the page service.
 */
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Actions.Application;
using Lantedor.Synergis.Tiles.Helpers;
using Lantedor.Workspace;
using Lantedor.Workspace.Monitors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using IWorkspace = Lantedor.Workspace.IWorkspace;
using static Lantedor.Threading.DispatcherExtensions;

namespace Lantedor.Synergis.Tiles.Layouts
{
    public abstract class ProxyLayout : EventsLayout, IProxyLayout
    {
        /// <summary>
        /// Read-only dependency property with a default of 0. ClearValue in UpdateLogicalId brings
        /// it back to that 0.
        /// </summary>
        protected static readonly DependencyPropertyKey LogicalIdPropertyKey
            = DependencyProperty.RegisterReadOnly("LogicalId", typeof(int), typeof(ProxyLayout), new UIPropertyMetadata(0));
        /// <summary>
        /// Gets the logical ID of the current IUserTask (view).
        /// </summary>
        public int LogicalId
        {
            get { return (int)GetValue(LogicalIdPropertyKey.DependencyProperty); }
            // Only this class and derived classes can write the value, through the private key.
            // Other code can only read it.
            protected set { SetValue(LogicalIdPropertyKey, value); }
        }

        /// <summary>
        /// Gets the associated proxy
        /// </summary>
        public IDatastoreProxy Proxy
        {
            // Assigned only in Initialize, from Workspace.Proxy. Before that it is null, and both
            // SubscribeProxy and UnsubscribeProxy accept null.
            get;
            private set;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        protected ProxyLayout()
        {
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // The proxy's event lists hold references to this layout. Detaching the handlers on a
            // managed dispose keeps the proxy from calling into a disposed layout.
            if (disposing)
            {
                UnsubscribeProxy();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called when the proxy receives an entity invalidated event.
        /// </summary>
        /// <param name="sender">The proxy</param>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            // Stays Guid.Empty when the layout is not an IUserTaskPage, so every update in the
            // event is then ignored.
            var guid = Guid.Empty;
            if (this is IUserTaskPage page)
            {
                guid = page.UserTask;
            }

            if (guid != Guid.Empty)
            {
                foreach (var updateData in e.Updates)
                {
                    // Only an update for this page's user task that has the Logical flag set
                    // matters. The return means one event refreshes LogicalId at most once, even
                    // if several of its updates match.
                    if ((updateData.EntityGuid == guid) && updateData.IsFlagSet(ValidFlags.Logical))
                    {
                        UpdateLogicalId();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Called when the proxy receives an entity removed event.
        /// </summary>
        /// <param name="sender">The proxy</param>
        /// <param name="e">Event arguments.</param>
        private void OnProxyEntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            // Each tile is checked against every removed entity. A tile is emptied when its
            // content group is the removed entity itself or contains it.
            foreach (ITileState state in this.States)
            {
                var group = state.Content as IEntityContentGroup;
                if (group != null)
                {
                    foreach (var update in e.Updates)
                    {
                        // Example: a tile whose group is entity A holds camera B. Removing either
                        // A or B sets that tile's content to null.
                        if ((update.EntityGuid == group.EntityGuid) || group.ContainsEntity(update.EntityGuid))
                        {
                            state.Content = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handler for the proxy logged off event.
        /// </summary>
        /// <param name="sender">The proxy</param>
        /// <param name="e">Event information</param>
        private void OnProxyLoggedOff(object sender, Common.Interfaces.DatastoreProxy.EventArgs.LoggedOffEventArgs e)
        {
            InvalidateOfflineCommands();
        }

        /// <summary>
        /// Handler for the proxy logging off event.
        /// </summary>
        /// <param name="sender">The proxy</param>
        /// <param name="e">Event information</param>
        private void OnProxyLoggingOff(object sender, global::Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggingOffEventArgs e)
        {
            // A layout whose CanClose returns false sets Cancel and so blocks the logoff.
            Action loggingOff = () =>
            {
                e.Cancel = !this.CanClose();               
            };

            // Invoke is synchronous, so CanClose runs on the layout's dispatcher and Cancel is
            // already set when this handler returns to the proxy.
            this.Dispatcher.Invoke(loggingOff);
        }

        /// <summary>
        /// Handler for the proxy logged on event.
        /// </summary>
        /// <param name="sender">The proxy</param>
        /// <param name="e">Event information</param>
        private void OnProxyLoggedOn(object sender, Common.Interfaces.DatastoreProxy.EventArgs.LoggedOnEventArgs e)
        {
            InvalidateOfflineCommands();
        }

        /// <summary>
        /// Gets the action with the context information of the current tile.
        /// </summary>
        /// <returns>Tile context information.</returns>
        public override UpdateCurrentTileContextAction GetCurrentTileContext()
        {
            // Builds the context from the selected tile. It may return null when there is no
            // workspace or the action builder yields nothing.
            return GetUpdateCurrentTileContextAction(SelectedState);
        }

        /// <summary>
        /// Initializes the UserControl.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The order matters: SubscribeProxy and UpdateLogicalId both read Proxy, so it must be
            // assigned first.
            Proxy = Workspace.Proxy;
            this.SubscribeProxy();
            this.UpdateLogicalId();
        }

        /// <summary>
        /// Updates the <see cref="LogicalId"/> property according to the logical ID of the current IUserTask.
        /// </summary>
        /// <remarks>
        /// This will not do anything if no IUserTask is currently loaded.
        /// </remarks>
        public virtual void UpdateLogicalId()
        {
            // With Guid.Empty (not a user task page), the lookup result decides the outcome; when
            // it returns null, LogicalId is reset to 0. This method calls Proxy.EntityManager, so
            // it relies on Initialize having set Proxy.
            Guid guid = Guid.Empty;
            if (this is IUserTaskPage page)
            {
                guid = page.UserTask;
            }

            var userTask = Proxy.EntityManager.GetEntity<IBOUserTask>(guid);
            if (userTask != null)
            {
                // A user task whose LogicalID is null yields 0.
                LogicalId = userTask.LogicalID.GetValueOrDefault();
            }
            else
            {
                ClearValue(LogicalIdPropertyKey);
            }
        }

        /// <summary>
        /// Update the current tile context.
        /// </summary>
        /// <param name="state">The current tile state.</param>
        protected override void UpdateCurrentTileContext(ITileState state)
        {
            // Does nothing when the workspace, the page service or the built action is missing.
            if (Workspace != null)
            {
                var pageService = Workspace.Services.Get<IPageService>();
                if (pageService != null)
                {
                    var action = GetUpdateCurrentTileContextAction(state);
                    if (action != null)
                    {
                        pageService.UpdateCurrentTileContext(action);
                    }
                }
            }
        }

        #region Helpers
        /// <summary>
        /// Gets the action with the context information of the tile.
        /// </summary>
        /// <param name="state">The current tile state.</param>
        /// <returns>Tile context information.</returns>
        private UpdateCurrentTileContextAction GetUpdateCurrentTileContextAction(ITileState state)
        {
            UpdateCurrentTileContextAction action = null;
            if (Workspace != null)
            {
                action = ActionBuilder.Build(ActionType.UpdateCurrentTileContext) as UpdateCurrentTileContextAction;
                if (action != null)
                {
                    // TileId is one-based: the first state gives 1. A state that is not in States,
                    // or a null state, gives IndexOf -1 and so a TileId of 0.
                    action.TileId = States.IndexOf(state) + 1;

                    int monitorId = 0;
                    IMonitorPage currentMonitorPage = null;
                    // In multi-monitor mode the monitor is the one whose UniqueId equals this
                    // layout's MonitorId. If none matches, monitorId stays 0 and no page is found,
                    // so NumberOfTiles falls back to 64.
                    if (Workspace.IsMultipleMonitor)
                    {
                        foreach (var monitor in Workspace.Monitors)
                        {
                            if (monitor.UniqueId == MonitorId)
                            {
                                monitorId = monitor.LogicalId;
                                currentMonitorPage = monitor.ActivePage as IMonitorPage;
                                break;
                            }
                        }
                    }
                    else if (Workspace.ActiveMonitor != null)
                    {
                        currentMonitorPage = Workspace.ActiveMonitor.ActivePage as IMonitorPage;
                        monitorId = Workspace.ActiveMonitor.LogicalId;
                    }

                    if (currentMonitorPage != null && currentMonitorPage.DisplayedLayout != null && currentMonitorPage.DisplayedLayout.Pattern != null)
                    {
                        action.NumberOfTiles = currentMonitorPage.DisplayedLayout.Pattern.Count;
                    }
                    else
                    {
                        // Used whenever the monitor page, its displayed layout or its pattern is
                        // unavailable.
                        action.NumberOfTiles = 64;
                    }

                    // These defaults are sent unchanged unless the tile content below resolves to
                    // an entity that has a logical ID.
                    action.MonitorId = monitorId;
                    action.ContentId = 0;
                    action.ContentEntityType = EntityType.Foundation;
                    action.VideoMode = VideoMode.Live;

                    if (state != null && state.Content != null && Proxy != null)
                    {
                        // The content group is checked for a sequence first, so a running sequence
                        // takes priority over its current camera. The cast requires the stored
                        // value to be a boxed Guid; any other type throws InvalidCastException.
                        if (state.Content.Contains("SequenceGuid"))
                        {
                            // Camera sequence
                            var sequence = Proxy.EntityManager.GetEntity<IBOEntity>((Guid)state.Content["SequenceGuid"]);
                            if (sequence != null && sequence.LogicalID != null)
                            {
                                action.ContentId = sequence.LogicalID.Value;
                                action.ContentEntityType = sequence.Type;
                            }
                        }
                        else if (state.Content.Current != null && state.Content.Current.Contains("CameraGuid"))
                        {
                            // Current Camera
                            var camera = Proxy.EntityManager.GetEntity<IBOEntity>((Guid)state.Content.Current["CameraGuid"]);
                            if (camera != null && camera.LogicalID != null)
                            {
                                action.ContentId = camera.LogicalID.Value;
                                action.ContentEntityType = camera.Type;
                            }
                        }
                        // The video mode comes from the current content, independently of which
                        // entity branch matched, so it is also set when neither sequence nor
                        // camera was found.
                        var videoContent = state.Content.Current as IVideoContent;
                        if (videoContent != null)
                        {
                            action.VideoMode = videoContent.VideoMode;
                        }
                        
                    }
                }
            }
            return action;
        }

        /// <summary>
        /// Invalidates dynamic commands that support online/offline mode.
        /// <para>call this function when proxy log on, log off event</para>
        /// </summary>
        private void InvalidateOfflineCommands()
        {
            // BeginInvoke queues the work and returns at once, so the proxy's event handler is not
            // blocked. The workspace is read when the queued work runs, and the null check covers
            // a layout that has no workspace by then.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                var workspace = this.Workspace;
                if (workspace == null)
                {
                    return;
                }

                var commandManager = workspace.CommandManager;
                // Asks the command manager to re-evaluate these four commands, passing this layout
                // along with them.
                commandManager.InvalidateCommands(
                    new[] { WorkspaceCommands.ClearAllTiles, WorkspaceCommands.ClearTile, WorkspaceCommands.ModifyPattern, WorkspaceCommands.SynchronizeVideo }, this);
            }));
        }
        #endregion

        #region Proxy Events
        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                // Each handler added here is removed by UnsubscribeProxy. The method-group
                // delegates compare equal, so the -= calls detach exactly these five handlers.
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
                Proxy.EntityManager.EntityRemoved += OnProxyEntityRemoved;
                Proxy.LoggedOff += OnProxyLoggedOff;
                Proxy.LoggingOff += OnProxyLoggingOff;
                Proxy.LoggedOn += OnProxyLoggedOn;
            }
        }

        /// <summary>
        /// Disposing before Initialize has run leaves Proxy null, so there is nothing to detach.
        /// </summary>
        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
                Proxy.EntityManager.EntityRemoved -= OnProxyEntityRemoved;
                Proxy.LoggedOff -= OnProxyLoggedOff;
                Proxy.LoggingOff -= OnProxyLoggingOff;
                Proxy.LoggedOn -= OnProxyLoggedOn;
            }
        }
        #endregion
    }
}
