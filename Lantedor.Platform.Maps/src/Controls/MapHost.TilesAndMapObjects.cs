/*
 * Adds, removes and displays map objects on the map host, and opens and closes their tile and
 * notification bubbles. The display methods share guard collections: m_currentlyMonitoring records
 * which views have an open tile, m_hiddenEventsItems lists views whose bubbles are suppressed, and
 * m_currentlySelected marks views the notification-tile path has already handled. Each display
 * method checks these before asking the bubble manager for a bubble. Add queues objects until the
 * map engine exists, records them, builds custom layers from their fields, and passes the objects
 * in view to the display optimizer; the optimizer's ShowViews callback leads back into
 * notification display. Remove detaches views and updates the shared lists under the static-object
 * lock, or queues objects behind a 500 ms timer while a query is updating objects. CloseCurrentMap
 * and the detach methods reset this shared state, and the layer methods read or set which visual
 * layers are displayed.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Resources;
using System.Windows.Threading;
using GMap.NET;
using Lantedor.Geometry;
using Lantedor.Mapping;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Mapping.Layers;
using Lantedor.Platform.Audit;
using Lantedor.Platform.BusinessObjects;
using Lantedor.Platform.Configuration;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.Layers;
using Lantedor.Platform.Maps.Tiles;
using Lantedor.Platform.Interfaces;
using Lantedor.Threading;
using Lantedor.Workspace;
using Lantedor.Workspace.Commands;
using MapLayerManager = Lantedor.Mapping.Layers.MapLayerManager;
using MapVisualsLayer = Lantedor.Mapping.Controls.MapVisualsLayer;
using KmlLayer = Lantedor.Platform.Maps.Layers.Visual.KmlLayer;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using System.IO.IsolatedStorage;
using Microsoft.WindowsAzure.Storage;
using System.Xml;
using System.Xml.Serialization;
using Lantedor.Platform.Maps.Extensions;
using Lantedor.Platform.Maps.Resources;
using Lantedor.Platform.Monitoring;
using Lantedor.Security;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Threading.Tasks;
using Lantedor.Themes;
using Lantedor.Windows.Controls;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace Lantedor.Platform.Maps.Controls
{
    public partial class MapHost : UserControl, IMapHost, IMapInstance, IWorkspaceExtension, IDisposable, IMapOverlaySupport, IEventLauncherSynchronize, IMapObjectsReference, IComponentConnector
    {
        #region Methods

        #region Notifications
        /// <summary>
        /// Display a tile on a MapObjectView
        /// </summary>
        /// <param name="item">the map object view to add a tile</param>
        /// <param name="content">the content of the tile</param>
        public void DisplayTile(Lantedor.Platform.Interfaces.Maps.IMapObjectView item, ITileContentGroup content, bool force = false)
        {
            // item and view have the same interface type through the using alias, so the cast
            // gives null only when item is null, and a null item or content ends the call.
            var view = item as IMapObjectView;
            if(view == null || content == null)
                return;

            // A view that already has a tile, or whose events are hidden, is left alone unless
            // force is set; with force the method goes on to reattach.
            if (m_currentlyMonitoring.ContainsKey(view.UniqueId) && !force)
                return;

            if (m_hiddenEventsItems.Any(i => i.UniqueId == view.UniqueId) && !force)
                return;

            // For a MapItem, any notification bubble on the item is detached right after the tile
            // bubble is assigned and before the content is attached.
            if (view is MapItem mapItem)
            {
                // On first display the tile box state is stored under the view's unique id, and
                // this entry is what later display calls check to refuse a second tile.
                if (!m_currentlyMonitoring.ContainsKey(view.UniqueId))
                {
                    var tileHost = m_bubbleManager.AssignTileBubble(mapItem, m_viewboxContainer);
                    m_bubbleManager.DetachNotification(mapItem);
                    tileHost.Attach(view, this, content);
                    m_currentlyMonitoring.TryAdd(view.UniqueId, tileHost.TileBox.State);

                    // The displayed content is refreshed only after the tile is attached and
                    // recorded, and then TileOpened is raised with the group's current content.
                    RefreshDisplayedContent();

                    // Notify opened tile
                    TileOpened?.Invoke(this, content.Current);
                }
                else if (force)
                {
                    // A forced redisplay of an already monitored MapItem reattaches the content
                    // but does not touch m_currentlyMonitoring, so the state stored on first
                    // display stays recorded.
                    var tileHost = m_bubbleManager.AssignTileBubble(mapItem, m_viewboxContainer);
                    m_bubbleManager.DetachNotification(mapItem);
                    tileHost.Attach(view, this, content);

                    RefreshDisplayedContent();

                    // Notify opened tile
                    TileOpened?.Invoke(this, content.Current);
                }
            }

            else if (!m_currentlyMonitoring.ContainsKey(view.UniqueId))
            {
                // Views that are not MapItems are handled only when not yet monitored, so force
                // has no effect for them once a tile is open. This branch passes the view to
                // Attach typed as ITileMapObjectView.
                if (view is ITileMapObjectView)
                {
                    var tileView = (ITileMapObjectView)view;
                    var tileHost = m_bubbleManager.AssignTileBubble(view, m_viewboxContainer);
                    tileHost.Attach(tileView, this, content);
                    m_currentlyMonitoring.TryAdd(tileView.UniqueId, tileHost.TileBox.State);

                    RefreshDisplayedContent();

                    // Notify opened tile
                    TileOpened?.Invoke(this, content.Current);
                }
                else if (view != null)
                {
                    // Any other view type follows the same steps as the branch above: assign,
                    // attach, record state, refresh and raise TileOpened.
                    var tileHost = m_bubbleManager.AssignTileBubble(view, m_viewboxContainer);
                    tileHost.Attach(view, this, content);
                    m_currentlyMonitoring.TryAdd(view.UniqueId, tileHost.TileBox.State);

                    RefreshDisplayedContent();

                    // Notify opened tile
                    TileOpened?.Invoke(this, content.Current);
                }
            }
            
        }

        /// <summary>
        /// Display a notification on a MapObjectView
        /// </summary>
        /// <param name="view">The view associated with the notification</param>
        /// <param name="id">Guid of the notification to add</param>
        /// <param name="force">Set to true to force display even if there is already a notification open</param>
        public void DisplayNotification(IMapObjectView view, Guid id, bool force = false)
        {
            // A null view or an empty notification id is ignored before any bubble is requested.
            if (view == null || id == Guid.Empty) return;

            // Without force, an open tile, a top-most notification already on the view, or hidden
            // events each stop the call; force skips all three checks.
            if (!force)
            {
                if (m_currentlyMonitoring.ContainsKey(view.UniqueId) ||
                    HasTopMostNotification(view) ||
                    m_hiddenEventsItems.Any(i => i.UniqueId == view.UniqueId))
                    return;
            }

            // The bubble manager may return null, in which case no notification is shown.
            var notif = m_bubbleManager.AssignNotificationBubble(view, m_viewboxContainer);
            if (notif != null)
            {
                // When Attach reports failure, the bubble is detached and the manager also
                // releases it for the view, so no empty bubble stays assigned.
                if (!notif.Attach(view, id, this))
                {
                    notif.Detach();
                    m_bubbleManager.DetachNotification(view);
                }
            }
        }

        /// <summary>
        /// Display a notification with specific layout on a map object view
        /// </summary>
        /// <param name="view">The item associated with the notification</param>
        /// <param name="content">The content to insert in the bubble</param>
        public void DisplayContent(IMapObjectView view, FrameworkElement content, Coordinate? location = null, bool force = false, bool autoHide = true, bool canClose = false)
        {
            // Each guard here applies only without force: a missing view or content, a top-most
            // notification, an open tile or hidden events each end the call.
            if (!force && (view == null || content == null || HasTopMostNotification(view)))
                return;

            //Ensure the notification is not already displayed on this item
            if (!force && m_currentlyMonitoring.ContainsKey(view.UniqueId))
                return;

            if (!force && m_hiddenEventsItems.Any(i => i.UniqueId == view.UniqueId))
                return;

            // Location, autoHide and canClose are passed to the bubble as given, and a null bubble
            // means nothing is shown.
            var bubble = m_bubbleManager.AssignNotificationBubble(view, m_viewboxContainer);

            if (bubble != null)
                bubble.Attach(view, this, content, location, autoHide, canClose);
        }

        /// <summary> Display Notification Tile Content</summary>
        /// <param name="view">The map object view</param>
        /// <param name="fields">Notification Tile Content</param>
        /// <param name="force">If we want to force display</param>
        public void DisplayNotificationTileContent(IMapObjectView view, FieldsCollection fields, bool force = false)
        {
            // The blocking conditions are an open tile, a top-most or alarm notification, or
            // hidden events. With force, only the monitoring entry is removed, and the method goes
            // on.
            if (m_currentlyMonitoring.ContainsKey(view.UniqueId) ||
                                     HasTopMostNotification(view) ||
                                     HasAlarmNotification(view) ||
                                     m_hiddenEventsItems.Any(i => i.UniqueId == view.UniqueId))
            {
                if (force)
                {
                    // Remove notification from currently monitoring (could be displayed for info)
                    m_currentlyMonitoring.TryRemove(view.UniqueId, out _);
                }
                else
                {
                    return; // Don't display notification
                }
            }

            // The method proceeds when the view is not yet in m_currentlySelected, or when it is
            // but has neither a notification nor an alarm notification; a selected view that
            // already shows one is left unchanged.
            if (!m_currentlySelected.Contains(view) || (!HasNotification(view) && !HasAlarmNotification(view)))
            {
                // Views that support a fallback layer resolve it through TryGetLayer with the
                // fallback id, and other views use GetLayer. An existing layer that is not Visible
                // makes the view hide its notification and stops the call, while a null layer does
                // not block display.
                var layerId = view.GetLayerId();
                var layer = view is IFallbackLayerSupport fallback ? LayerManager.TryGetLayer(layerId, fallback.LayerFallbackId) : LayerManager.GetLayer(layerId);
                if (layer != null && layer.Visibility != LayerVisibility.Visible)
                {
                    view.HideNotification();
                    return;
                }

                var notif = m_bubbleManager.AssignNotificationBubble(view, m_viewboxContainer);

                if (notif != null)
                {
                    // When Attach with the fields returns false, the view is marked as selected
                    // and the fields are built into tile content by the workspace's
                    // ITileContentBuilderService and shown as a tile; a missing service or a null
                    // result leaves only the selection mark.
                    if (!notif.Attach(view, fields, this))
                    {
                        m_currentlySelected.Add(view);
                        var tileConBuilder = m_workspace.Services.Get<ITileContentBuilderService>();
                        var tileContents = tileConBuilder?.Build(fields);

                        if (tileContents != null)
                            DisplayTile(view, tileContents, force);
                    }
                }
            }
        }

        /// <summary>
        /// Hide the tile visible on the view
        /// </summary>
        /// <param name="view">The associated map object view</param>
        public void HideTile(IMapObjectView view, bool shouldKeepBubblesOpen = false)
        {
            // A null view is ignored. The tile is detached for m_previousMapId with
            // shouldKeepBubblesOpen passed to the manager, and HideTileUpdateContent then runs for
            // the same view.
            if (view != null)
            {
                m_bubbleManager.DetachTile(view, m_previousMapId, shouldKeepBubblesOpen);
                HideTileUpdateContent(view);
            }
        }


        /// <summary>
        /// Hide the notification visible on the view
        /// </summary>
        /// <param name="view">The associated map object view</param>
        public void HideNotification(IMapObjectView view)
        {
            // Only the notification bubble is detached; a tile on the same view and its
            // m_currentlyMonitoring entry are not changed.
            if (view != null)
                m_bubbleManager.DetachNotification(view);
        }

        /// <summary>
        /// Detach all bubbles
        /// </summary>
        public void DetachAll()
        {
            // Bubbles are detached for m_mapId here, while HideTile and CloseCurrentMap use
            // m_previousMapId. Monitoring state and DisplayedTileState are reset even when there
            // is no bubble manager.
            if (m_bubbleManager != null)
                m_bubbleManager.DetachAll(m_mapId);
            m_currentlyMonitoring.Clear();
            this.DisplayedTileState = null;
        }

        /// <summary>
        /// Detach all alarm notifications
        /// </summary>
        public void DetachAllAlarms()
        {
            // Only views carrying an alarm notification have their notification hidden; other
            // notifications and all tiles stay open.
            foreach (var view in GetViews())
            {
                if (HasAlarmNotification(view))
                    HideNotification(view);
            }
        }

        #endregion

        /// <summary>
        /// Clears the List of Selected Items on the map
        /// Called when a filter is applied in the Monitoring Page
        /// </summary>
        public void ClearSelection()
        {
            // SelectedItems is replaced with a new empty list only when it is not null, and
            // emptying m_currentlySelected makes DisplayNotificationTileContent treat every view
            // as unselected again.
            if (this.SelectedItems != null)
                this.SelectedItems = new List<Guid>();

            if (m_currentlySelected != null)
                m_currentlySelected.Clear();
        }

        /// <summary>
        /// The result is nullable and is null whenever the canvas's map engine returns null for the
        /// coordinate.
        /// </summary>
        public Point? CoordinateToPixel(Coordinate coor)
        {
            return m_geographicMapCanvas.MapEngine.CoordinateToPixel(coor);
        }

        public Coordinate PixelToCoordinate(Point pt)
        {
            return m_geographicMapCanvas.MapEngine.PixelToCoordinate(pt);
        }

        /// <summary>
        /// Closes the current map.
        /// </summary>
        public void CloseCurrentMap()
        {
            // The name-notification list is emptied and the canvas closed first. Then the object
            // lists are emptied and a single Reset event is raised, views are disposed and
            // dropped, selection and bubbles are cleared, and the entity monitor filter and all
            // tile and hidden-event tracking are reset.
            m_currentlyDisplayingNameNotifications.Clear();

            if (m_geographicMapCanvas != null)
                m_geographicMapCanvas.Close();

            // m_staticMapObjects is cleared under a lock on itself, the same lock Add and Remove
            // take when they change it.
            lock (m_staticMapObjects)
            {
                m_staticMapObjects.Clear();
            }

            m_mapObjects.Clear();

            MapObjectsChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

            // Views that implement IDisposable are disposed before m_views is emptied, because
            // once it is cleared they can no longer be reached from here.
            foreach (var view in m_views.Values)
            {
                if (view is IDisposable dispose)
                    dispose.Dispose();
            }

            m_views.Clear();
            m_blockingViews.Clear();
            m_walls = null;

            lock (m_currentlySelected)
            {
                m_currentlySelected.Clear();
            }

            if (this.SelectedItems != null)
                this.SelectedItems = new List<Guid>();

            // Bubbles are detached for m_previousMapId here, not for m_mapId.
            if (m_bubbleManager != null)
                m_bubbleManager.DetachAll(m_previousMapId);

            if (m_mapMonitoring != null)
                m_mapMonitoring.ClearEntityMonitorFilter();

            m_currentlyMonitoring.Clear();
            m_hiddenEventsItems.Clear();
            this.DisplayedTileState = null;
            // Smart-click toggling is turned off on every close.
            this.SmartClickToggleEnabled = false;
        }

        /// <summary>
        /// Defers addition of map objects.
        /// </summary>
        /// <param name="mapObjects">The map objects.</param>
        private void DeferAdd(IList<IMapObject> mapObjects)
        {
            // Objects build up until AddDeferredMapObjects drains them, and every call appends its
            // objects, so an object passed twice is queued twice.
            m_mapObjectsToAdd.AddRange(mapObjects);
        }

        /// <summary>
        /// Adds all deferred map objects.
        /// </summary>
        private void AddDeferredMapObjects()
        {
            // The queue is copied before it is cleared, so Add works on a snapshot. Add is started
            // without being awaited, so this method returns before the objects are displayed.
            var mapObjects = m_mapObjectsToAdd.ToList();
            m_mapObjectsToAdd.Clear();
            Add(mapObjects).FireAndForget();
        }

        /// <summary>
        /// Add a map object.
        /// </summary>
        /// <param name="mapObject">The map object.</param>
        public async Task Add(IMapObject mapObject)
        {
            // The single object is wrapped in a list, so a null object becomes a one-item list
            // holding null rather than a null list.
            await Add(new List<IMapObject> { mapObject });
        }

        /// <summary>
        /// Add some map object.
        /// </summary>
        /// <param name="mapObjects">The map objects.</param>
        public async Task Add(IList<IMapObject> mapObjects)
        {
            // A null list throws, while an empty list passes this check and ends at the filter
            // check below.
            if (mapObjects == null)
                throw new ArgumentNullException();

            //Canvas hasn't called EndInit, so it isn't initialized yet, so this is a workaround
            if (MapEngine == null)
            {
                // Until the map engine exists the objects are only queued, and
                // AddDeferredMapObjects later passes them through this method again.
                DeferAdd(mapObjects);
                return;
            }

            // FilterMapObjects decides which objects go on, and a null or empty result ends the
            // call before any list is changed.
            var mapObjectsToProcess = FilterMapObjects(mapObjects);

            if (mapObjectsToProcess == null || !mapObjectsToProcess.Any())
                return;

            // Every filtered object is recorded in m_staticMapObjects and through
            // AddMapObjectsToList, whether it is on screen or not.
            lock (m_staticMapObjects)
            {
                m_staticMapObjects.AddRange(mapObjectsToProcess);
            }

            AddMapObjectsToList(mapObjectsToProcess);

            // Only objects inside m_viewArea, as judged by MapsHelper with the map engine, get
            // custom layers, override layer ids and views below.
            var itemsInView = MapsHelper.GetMapObjectsInView(mapObjectsToProcess, this.MapEngine, m_viewArea);

            // Descriptors come from the custom map layer and field-of-view layer field values read
            // through m_proxy for the in-view objects, plus the current map's existing layers;
            // when GetMap returns null, null is passed as those layers.
            var builder = new CustomMapLayerDescriptorBuilder(m_workspace);
            builder.AddLayerNames(CustomMapLayerFieldHelper.GetCustomMapLayerFieldValues(m_proxy, itemsInView));
            builder.AddFovLayerNames(CustomMapLayerFieldHelper.GetCustomMapLayerFovFieldValues(m_proxy, itemsInView));
            builder.AddExistingLayers(GetMap()?.Layers);
            var layerDescriptors = builder.Build();

            // Add the special layers to the layer manager.
            var createdLayers = LayerManager.TryAddCustomLayers(MapEngine, layerDescriptors);
            if (createdLayers)
            {
                // Fire layer changed event only if we added layer(s), since the SelectLayers dialog will be updated accordingly.
                LayersChanged?.Invoke(this, EventArgs.Empty);
            }

            // Override layer ids are applied to the in-view objects only after their custom layers
            // have been added to the layer manager.
            UpdateMapObjectOverrideLayerIds(itemsInView);

            // This is computed before the optimizer runs. Any clusterable object in view sends the
            // method to the delayed invalidation at the end instead of the alarm and notification
            // update.
            var needsRefresh = itemsInView.Exists(item => item.IsClusterable);

            try
            {
                // The optimizer receives CreateViews, Clusterize and ShowViews as callbacks, and
                // ShowViews leads into DisplayNotificationTileContent for each object with fields.
                // The last argument passes whether the current zoom is the maximum level for
                // clustering.
                await m_mapItemsDisplayOptimizer.AddAndClusterizeItemsAsync(itemsInView, CreateViews, Clusterize, ShowViews, false, IsMaxZoomLevelToCluster());
            }
            catch
            {
                // ignored - since there is no clean way to cancel async add
            }

            if (!needsRefresh)
            {
                // Only need to update alarm/notifications when no optimization was needed
                m_mapMonitoring?.UpdateAlarmsNotifications();
            }
            else
            {
                // Pins that uses images that are not immediately availlable (not loaded) seems to never refresh... hacky but we update after they have been created
                // If the pins are already fetched (cached) this is unnecessary
                this.Dispatcher
                    .BeginInvoke(new Action(() =>
                    {
                        // The invalidation runs on the dispatcher with
                        // m_invalidateClusteredItemsDelay, and because the BeginInvoke task is not
                        // awaited, Add completes before it runs.
                        InvalidateMapObjects(m_invalidateClusteredItemsDelay);
                    }))
                    .Task.FireAndForget();
            }
        }

        /// <summary>
        /// Add a visual object (like a polygon) on a certain map layer.
        /// </summary>
        /// <param name="visual">a WPF element</param>
        /// <param name="layerId">Id of a map layer for element to be added on.</param>
        /// <seealso cref="OverlayLayer.ID_CustomMapLayer"/>
        /// <seealso cref="OverlayLayer.ID_CustomMapFovLayer"/>
        public void Add(Visual visual, Guid layerId)
        {
            // When the canvas layer manager is not a MapLayerManager, the visual is not added and
            // no error is raised.
            var mapLayerManager = m_geographicMapCanvas.LayersManager as MapLayerManager;
            mapLayerManager?.AddObject(visual, layerId);
        }

        /// <summary>
        /// The timer is created once, on the current thread's dispatcher, with a 500 ms interval.
        /// Each call appends its objects and starts the timer, and OnRemoveTimerTick handles the
        /// queued objects.
        /// </summary>
        public void DeferRemove(IList<IMapObject> mapObjects)
        {
            if (m_removeTimer == null)
            {
                m_removeTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(500), DispatcherPriority.Normal, OnRemoveTimerTick, Dispatcher.CurrentDispatcher);
            }

            m_mapObjectsToRemove.AddRange(mapObjects);

            m_removeTimer.Start();
        }

        public void Remove(IMapObject mapObject)
        {
            // Wraps the single object in a list so both overloads share one removal path.
            Remove(new List<IMapObject> { mapObject });
        }

        public void Remove(IList<IMapObject> mapObjects)
        {
            // While a query is updating map objects, removal goes to the timer queue instead of
            // changing the collections during the update.
            if (m_isQueryUpdatingMapObjects)
            {
                DeferRemove(mapObjects);
                return;
            }

            // Views removed inside the lock are collected here and passed to DetachViews once the
            // lock is released.
            var viewsToDetach = new List<IMapObjectView>();
            bool removedIdentityItem = false;
            lock (m_staticMapObjects)
            {
                var removed = new List<IMapObject>();
                foreach (var mapObject in mapObjects)
                {
                    var key = mapObject.Guid;

                    // Any IIdentityItem among the objects means the entity monitor filter is
                    // updated later, even if the object had no view.
                    if (mapObject is IIdentityItem)
                        removedIdentityItem = true;
                        
                    // A view is found by the object's Guid. It is removed from the canvas,
                    // disposed if disposable, and dropped from m_blockingViews when it blocks
                    // field of view, and the Guid entry leaves m_views even when its value was
                    // null.
                    if (m_views.TryGetValue(key, out IMapObjectView value))
                    {
                        if (value != null)
                        {
                            viewsToDetach.Add(value);
                            m_geographicMapCanvas.Remove(value);

                            (value as IDisposable)?.Dispose();
                                
                            if (value is IFieldOfViewBlockingItem convertedView && m_blockingViews.Contains(convertedView))
                            {
                                  m_blockingViews.Remove(convertedView);
                            }    
                        }

                        m_views.TryRemove(key, out _);
                    }
                    // Only objects still present in m_mapObjects go into the removed list, so an
                    // object passed twice is reported once, because the second lookup misses.
                    m_staticMapObjects.Remove(mapObject);

                    if (m_mapObjects.ContainsKey(mapObject.Guid))
                    {
                        m_mapObjects.TryRemove(mapObject.Guid, out _);

                        removed.Add(mapObject);
                    }
                }

                // Invalidation runs while the lock is held, and only when clustering is not
                // delayed on add.
                if (!DelayClusteringOnAdd)
                    InvalidateMapObjects();

                // Sending out the collection changed event once.
                if (removed.Count > 0)
                    MapObjectsChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed));
            }

            // The filter update gets entity ids from the detached views: an identity view gives
            // its EntityId, a Cluster gives the Link values of those items that have one, and
            // other views or a cluster with null Items give nothing. For example, one identity
            // view plus a cluster of three items, two of them linked, yields three ids.
            DetachViews(viewsToDetach);
            
            // if identity items have been removed here or because of clustering then update the filter
            // otherwise, on clear filter some monitors will not have content since all entities would not be found in the previous filter
            if(removedIdentityItem || viewsToDetach.Count > 0)
                UpdateEntityMonitorFilter(removedIdentityItem, viewsToDetach.Select(i => (i is IIdentityItem) ? new List<Guid>{ (i as IIdentityItem).EntityId } : 
                                                                                        ((i is Cluster) ? ((i as Cluster).Items != null ? (i as Cluster).Items.Where(j => j.Link != null).Select(j => j.Link.Value).ToList() : null) :
                                                                                        null)).Where(i => i != null).SelectMany(j => j).ToList());

            RefreshDisplayedContent();
        }

        public void RemoveAllViews()
        {
            // Views are copied before m_views is cleared, and the canvas removes the copy in one
            // call. Unlike Remove, views are not disposed here, and the map object lists keep
            // their entries.
            List<Lantedor.Platform.Interfaces.Maps.IMapObjectView> copiedViews = new List<Lantedor.Platform.Interfaces.Maps.IMapObjectView>(m_views.Values);
            m_geographicMapCanvas.Remove(copiedViews);
            m_views.Clear();
            m_blockingViews.Clear();
            m_walls = null;
            // Here DetachAll on the manager is called without a map id.
            m_bubbleManager.DetachAll();
            m_currentlyMonitoring.Clear();
            this.DisplayedTileState = null;
        }

        public void ShowAdvancedSettingsDialog()
        {
            m_geographicMapCanvas.ShowAdvancedSettingsDialog();
        }

        /// <summary>
        /// Shows the custom layers dialog.
        /// </summary>
        public void ShowSelectLayersDialog()
        {
            // After the dialog closes, Query runs. Then every view whose layer is not among the
            // displayed visual layers loses its notification or alarm notification, and
            // RefreshBubblesAndAlarms updates the rest.
            m_geographicMapCanvas.ShowSelectLayersDialog(this);
            Query();

            var activeLayerIds = GetActiveLayers();

            foreach (var view in GetViews())
            {
                var layerId = view.GetLayerId();
                if (activeLayerIds.Contains(layerId))
                    continue;

                if (HasNotification(view) || HasAlarmNotification(view))
                    HideNotification(view);
            }

            RefreshBubblesAndAlarms();
        }

        /// <summary>
        /// Used as the display optimizer's callback: objects without fields get no notification,
        /// and force keeps its default of false, so all the usual guards apply.
        /// </summary>
        private void ShowViews(IMapObjectView view, IMapObject mapObject)
        {
            var fields = mapObject.Fields;
            if(fields != null)
            {
                DisplayNotificationTileContent(view, fields);
            }
        }

        /// <summary>
        /// Only displayed MapVisualsLayer layers count, and with no canvas the list is empty.
        /// </summary>
        public List<Guid> GetActiveLayers()
        {
            if (m_geographicMapCanvas != null)
            {
                return m_geographicMapCanvas.LayersManager.Layers
                    .OfType<MapVisualsLayer>()
                    .Where(l => l.IsDisplayed)
                    .Select(l => l.Id)
                    .ToList();
            }
            else
            {
                return new List<Guid>();
            }
        }

        /// <summary>
        /// Layers named in the list are switched on, and layers not named keep their current state.
        /// An empty list instead starts RestoreLayersAsync without waiting for it.
        /// </summary>
        public void SetActiveLayers(List<Guid> activeLayers)
        {
            if (m_geographicMapCanvas != null)
            {
                if (activeLayers.Any())
                {
                    foreach (var layerId in activeLayers)
                    {
                        var layer = m_geographicMapCanvas.LayersManager.GetLayer(layerId);
                        // Ids that resolve to no layer, or to a layer that is not a
                        // MapVisualsLayer, are skipped.
                        if (layer is MapVisualsLayer visualLayer)
                        {
                            visualLayer.IsDisplayed = true;
                        }
                    }
                }
                else
                {
                    m_geographicMapCanvas.RestoreLayersAsync().FireAndForget();
                }
            }
        }
        /// <summary>
        /// Unlike the overload above, each listed layer gets its saved IsDisplayed value, so layers
        /// can be switched off as well as on.
        /// </summary>
        public void SetActiveLayers(List<LayerSerializationData> allLayers)
        {
            if(m_geographicMapCanvas == null)
                return;

            // Each entry pairs a layer id with its saved display flag, and Item1 and Item2 below
            // read these two values.
            var activeLayers = allLayers.Select(layer => (layer.Id, layer.IsDisplayed)).ToList();
            
            if(activeLayers.Any())
            {
                try
                {
                    // KML layers on the canvas that the saved data does not mention are added as
                    // displayed. For example, saved layers A and B with canvas KML layers B and K
                    // give (K, true), while B keeps its saved flag. An exception while collecting
                    // KML layers is swallowed, and the saved list is applied unchanged.
                    var kmllayers = m_geographicMapCanvas.LayersManager.Layers.OfType<KmlLayer>().Select((KmlLayer layer) => layer.Id).ToList();

                    foreach (var currentKmlLayer in kmllayers)
                    {
                        bool bFound = allLayers.Any(l => l.Id.Equals(currentKmlLayer));
                        if (!bFound)
                        {
                            activeLayers.Add((currentKmlLayer, true));
                        }
                    }
                }
                catch (Exception)
                {
                }

                foreach (var layer in activeLayers)
                {
                    var layerInterface = m_geographicMapCanvas.LayersManager.GetLayer(layer.Item1);
                    if (layerInterface is MapVisualsLayer visualLayer)
                    {
                        visualLayer.IsDisplayed = layer.Item2;
                    }
                }
            }
            else
            {
                // Saved data with no layers restores the layers through RestoreLayersAsync,
                // started without waiting, instead of applying any flags.
                m_geographicMapCanvas.RestoreLayersAsync().FireAndForget();
            }
        }

        #endregion
    }
}
