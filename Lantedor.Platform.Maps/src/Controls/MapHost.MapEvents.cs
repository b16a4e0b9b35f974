using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Lantedor.Diagnostics.Logging;
using Lantedor.Geometry;
using Lantedor.IO;
using Lantedor.Mapping;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Net;
using Lantedor.Platform.BusinessObjects;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Extensions;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.Layers.Visual;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Threading;
using Lantedor.Threading.Tasks;
using Lantedor.Windows.Controls;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Workspace host control for Maps.
    /// </summary>
    public partial class MapHost : IMapHost
    {
        private void OnMapIdChanged()
        {
            if (m_disposed)
            {
                return;
            }

            if (m_proxy == null || m_geographicMapCanvas == null)
            {
                return;
            }

            var previousMap = GetMap(m_mapId);
            var map = GetMap(MapId);

            // A map that resolves is keyed by its own EntityGuid, so an alias id and the real id
            // lead to the same map; with no map, MapId is used as given.
            var actualMapId = map?.EntityGuid ?? MapId;
            // The previous id is recorded before m_mapId is overwritten so callers can still see
            // where navigation came from.
            m_previousMapId = m_mapId;

            if (map != null)
            {
                LockDisplay = map.LockDisplay;
                LockZoom = map.LockZoom;
            }

            // The map is reloaded when the resolved id differs from the current one, when no map
            // service exists, or when the parent map changed.
            if (actualMapId != m_mapId || m_mapService == null || m_parentMapId != ParentMapId)
            {
                m_mapId = actualMapId;
                m_parentMapId = ParentMapId;

                var previousFloorsParent = m_floorControl.ParentId;
                m_floorControl.CurrentMap = m_mapId;
                MapChanged?.Invoke(this, RequestedNavigationFromMapItem);
                // The flag is consumed by this one notification; later map changes report false
                // unless it is set again.
                RequestedNavigationFromMapItem = false;

                var updateMap = new Action(
                    () =>
                    {
                        if (m_disposed || m_proxy == null || m_geographicMapCanvas == null)
                        {
                            return;
                        }

                        try
                        {
                            IsLoading = true;

                            var copyView = m_previousView != null;
                            var isCtrlPressed = (Keyboard.GetKeyStates(Key.LeftCtrl) & KeyStates.Down) != 0;
                            var isRightCtrlPressed = (Keyboard.GetKeyStates(Key.RightCtrl) & KeyStates.Down) != 0;
                            var isControlKeyUsed = isCtrlPressed || isRightCtrlPressed;

                            var isMouseOverControls = m_geographicMapCanvas?.IsMouseOverControls ?? false;
                            var isUsingControlSetting = isControlKeyUsed;
                            // With PreserveView on, the meaning of Ctrl is inverted: holding Ctrl
                            // then resets the view instead of keeping it.
                            if (MapsHelper.PreserveView)
                            {
                                isUsingControlSetting = !isControlKeyUsed;
                            }

                            // The view is reset when the pointer-over-controls state matches the
                            // Ctrl setting, or when navigating from the on-map controls to a map
                            // whose area is the floor control's previous parent.
                            if ((isMouseOverControls == isUsingControlSetting)
                                || (isMouseOverControls && map?.AssociatedArea == previousFloorsParent))
                            {
                                copyView = false;
                                m_previousView = null;
                            }
                            else if (previousMap != null && map != null)
                            {
                                // A view is only carried over between two maps of the same kind
                                // (both geolocalized or both not) and when the target map does not
                                // lock its display.
                                copyView = previousMap.GeoLocalized == map.GeoLocalized && !map.LockDisplay;
                                if (copyView)
                                {
                                    m_previousView = m_geographicMapCanvas.GetDefaultView();
                                    if (map.LockZoom)
                                    {
                                        // A zoom-locked map keeps the current center but takes the
                                        // size of its own default view area.
                                        m_previousView.ViewArea = GetRectCenteredOnCoords(m_previousView.ViewArea.Center, map.DefaultView.ViewArea);
                                    }

                                    if (!map.GeoLocalized)
                                    {
                                        // A non-geolocalized target needs the view converted to
                                        // logical coordinates; when conversion fails the carried
                                        // view is dropped and the default view applies.
                                        var area = CoordinateToLogical(m_previousView.ViewArea);
                                        if (area != null)
                                        {
                                            m_previousView.ViewArea = area.Value;
                                        }
                                        else
                                        {
                                            m_previousView = null;
                                        }
                                    }
                                }
                                else
                                {
                                    m_previousView = null;
                                }
                            }

                            // The current map is closed only after the previous view was captured
                            // from the canvas, since closing would lose it.
                            CloseCurrentMap();

                            if (map != null)
                            {
                                var rect = InitialViewArea;
                                // A pending initial area wins over the map default and is consumed
                                // once so later reloads use the normal view.
                                if (rect != null)
                                {
                                    ViewArea = rect.Value;
                                    m_geographicMapCanvas.ViewArea = rect.Value;
                                    m_geographicMapCanvas.Load(map, new List<Lantedor.Geometry.Coordinate> { rect.Value.TopLeft, rect.Value.BottomRight });
                                    InitialViewArea = null;
                                }
                                else
                                {
                                    m_geographicMapCanvas.Load(map);

                                    // refresh toolbar. creating tools cause change in margins hence the required call.
                                    MapChanged?.Invoke(this, RequestedNavigationFromMapItem);
                                }

                                MapEngine = m_geographicMapCanvas.MapEngine;

                                if (m_proxy != null && IsSecurityDesk && MapEngine != null)
                                {
                                    MapEngine.LockDisplay = map.LockDisplay;
                                    MapEngine.LockZoom = map.LockZoom;
                                }

                                // The default map is capped at zoom 22; every other map uses its
                                // own MaxZoom.
                                var maxZoomFactor = Guids.DefaultMapId == map.EntityGuid ? 22 : map.MaxZoom;
                                MaxZoomFactor = maxZoomFactor;
                                m_maxZoomLevel = maxZoomFactor;

                                AddLayers(MapEngine);
                                StartMonitoring();
                                this.Focus();
                                // A requested entity takes precedence over the carried view, which
                                // is applied only when none is pending.
                                if (RequestedEntity == null && copyView)
                                {
                                    ApplyPreviousView(map);
                                }
                            }
                        }
                        finally
                        {
                            // IsLoading is cleared in finally so the wait cursor is always removed
                            // even if loading throws.
                            IsLoading = false;
                        }
                    });

                // The reload runs at ApplicationIdle, after pending input and rendering, so the
                // map state is re-checked inside the action because the host may have been
                // disposed or lost its proxy meanwhile.
                Dispatcher.BeginInvoke(updateMap, System.Windows.Threading.DispatcherPriority.ApplicationIdle);
            }
        }

        private void OnSelectedItemsChanged()
        {
            // Re-entry while selection is being applied is ignored to avoid reacting to this
            // host's own changes.
            if (m_isApplyingSelection || m_currentlySelected == null || m_workspace == null)
            {
                return;
            }

            var mapObjectViewsToDeselect = new List<IMapObjectView>();
            // Starts as every requested id; ids already shown as selected are removed below,
            // leaving only those still needing a view and tile.
            var selectedItemIdsNotHandled = new List<Guid>(SelectedItems);
            var mapObjectViewCount = 0;

            // Earlier selection entries are cleared so the diagnostic log reflects only the
            // current selection.
            GlogFile.ClearExtraInformationByKeyPrefix("PlatformMapHostSelectedItems");
            var myselfDebug = MapId.GetDebugDisplayForEntity(false).ToString();

            foreach (var mapObjectView in m_currentlySelected)
            {
                var currentId = mapObjectView.UniqueId;
                if (!SelectedItems.Contains(currentId))
                {
                    mapObjectViewsToDeselect.Add(mapObjectView);
                }

                if (SelectedItems.Contains(currentId))
                {
                    selectedItemIdsNotHandled.Remove(currentId); // remove selected item id already selected
                }

                var mapObject = mapObjectView.MapObject;
                if (mapObject != null)
                {
                    // If we are having troubles about _why_ they could not click an item or about _which_ item was selected, this logging might help.
                    mapObjectViewCount++;
                    // At most 20 items are logged, numbered 01 to 20 by the D2 format, to keep the
                    // diagnostic data bounded.
                    if (mapObjectViewCount <= 20)
                    {
                        try
                        {
                            GlogFile.AddExtraInformation(
                                $"PlatformMapHostSelectedItems_{mapObjectViewCount}",
                                $"Item selected in map [{myselfDebug}] #{mapObjectViewCount:D2}",
                                mapObject.GetDebugSummary(),
                                "Maps");
                        }
                        catch (Exception ex)
                        {
                            // A failure to build the debug summary must not break selection
                            // handling, so it is only traced.
                            m_logger.Debug?.Trace(ex);
                        }
                    }
                }
            }

            // Deselection is done from a separate list because m_currentlySelected cannot be
            // modified while it is being enumerated above.
            foreach (var currMapObjectView in mapObjectViewsToDeselect)
            {
                HideTile(currMapObjectView, true);
                currMapObjectView.IsSelected = false;
                m_geographicMapCanvas?.SelectedItems?.Remove(currMapObjectView);
                m_currentlySelected.Remove(currMapObjectView);
            }

            m_bubbleManager?.DetachNotification(mapObjectViewsToDeselect);
            RefreshDisplayedContent();

            var contentBuilderService = m_workspace.Services.Get<ITileContentBuilderService>();
            if (contentBuilderService != null)
            {
                // Something was selected but was not possible because the services where not loaded.
                foreach (var currSelectedItem in selectedItemIdsNotHandled)
                {
                    // Ids with no view yet are skipped; they stay selected in SelectedItems but
                    // get no highlight or tile.
                    if (m_views.TryGetValue(currSelectedItem, out var viewToSelect))
                    {
                        m_currentlySelected.Add(viewToSelect);
                        m_geographicMapCanvas?.SelectedItems?.Add(viewToSelect);

                        // Tiles are built only for entity items with a real id; an empty Guid has
                        // no entity to describe.
                        if (viewToSelect is EntityMapItem entityMapItem && entityMapItem.EntityId != Guid.Empty)
                        {
                            ITileContentGroup tile = contentBuilderService.Build(entityMapItem.EntityId);

                            if (tile != null)
                            {
                                DisplayTile(viewToSelect, tile, true);
                            }
                        }
                    }
                }
            }
        }

        private void OnIsMonitoringChanged()
        {
            if (IsMonitoring)
            {
                StartMonitoring();
            }
            else
            {
                StopMonitoring();
            }
        }

        /// <summary>
        /// Updates the entity monitor filter.
        /// </summary>
        /// <param name="hasNewViews">This flag is set to true when the map is refreshing. resulting in new resource views being created.</param>
        /// <param name="removedEntities">The removed entities.</param>
        public void UpdateEntityMonitorFilter(bool hasNewViews, List<Guid> removedEntities)
        {
            if (IsMonitoring)
            {
                // The monitor filter is refreshed first so listeners of RefreshEntityFilter see
                // the updated filter.
                Monitoring.UpdateEntityMonitorFilter();

                RefreshEntityFilter?.Invoke(this, new RefreshEntityFilterEventArgs { HasNewViews = hasNewViews, RemovedEntities = removedEntities });
            }
        }

        /// <summary>
        /// Updates the entity monitor filter.
        /// </summary>
        public void UpdateEntityMonitorFilter()
        {
            // With no arguments the refresh is treated as new views and no removals.
            UpdateEntityMonitorFilter(true, null);
        }

        private void OnRemoveTimerTick(object sender, EventArgs e)
        {
            // While a query is updating map objects, removal is postponed; the timer keeps running
            // and retries on the next tick.
            if (m_isQueryUpdatingMapObjects)
            {
                return;
            }

            m_removeTimer.Stop();
            // A snapshot is taken and the queue cleared before removing, so items queued during
            // Remove are kept for the next tick.
            var mapObjectsToRemove = m_mapObjectsToRemove.ToList();
            m_mapObjectsToRemove.Clear();
            Remove(mapObjectsToRemove);
        }

        private void OnTimerInvalidateTick(object sender, EventArgs eventArgs)
        {
            m_invalidateTimer.Stop();
            Query();
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // Each tick adds 50 ms; after four ticks (200 ms) the gathered clicks are resolved as
            // one gesture.
            m_milliseconds += 50;

            if (m_milliseconds >= 200)
            {
                if (m_timer != null)
                {
                    m_timer.Stop();
                }

                // A left single click wins over right clicks; two left clicks are left to other
                // handlers and only reset here.
                if (m_clickCount == 1)
                {
                    HandleSingleClick();
                }
                else if (m_rightClickCount == 1)
                {
                    HandleSingleRightClick();
                }
                else if (m_rightClickCount == 2)
                {
                    HandleDoubleRightClick();
                }

                // Counters are reset after every resolution window so the next gesture starts from
                // zero.
                m_rightClickCount = 0;
                m_clickCount = 0;
                m_milliseconds = 0;
            }
        }

        private void OnMapControlLayersReset(object sender, EventArgs e)
        {
            m_layers.Clear();
        }

        private void OnLayersLoaded(object sender, EventArgs e)
        {
            LayersLoaded?.Invoke(this, e);
        }

        private void OnMapControlSelectionChanged(object sender, EventArgs e)
        {
        }

        private void OnMapControlViewChanged(object sender, EventArgs e)
        {
            if (MapEngine != null && MapEngine.IsMapLoaded)
            {
                LoadMapObjectsOnViewChanged();
            }

            try
            {
                // m_ignoreEvents suppresses reactions to ViewArea being set from the canvas,
                // preventing a feedback loop back into the canvas; finally always clears it.
                m_ignoreEvents = true;

                var viewArea = m_geographicMapCanvas.ViewArea;

                // An empty rectangle from the canvas is not propagated, so the last valid ViewArea
                // is kept.
                if (!viewArea.Equals(LatLngRectangle.Empty))
                {
                    ViewArea = viewArea;
                }

                if (m_diagnostic.Visibility == Visibility.Visible)
                {
                    m_diagnostic.Refresh(this);
                }
            }
            finally
            {
                m_ignoreEvents = false;
            }
        }

        private void OnRefreshMapObjectsRequested(object sender, EventArgs e)
        {
            InvalidateMapObjects();
        }

        private void OnMapControlsMarginChanged(object sender, EventArgs e)
        {
            CalculateVisibleViewArea();
        }

        private void OnMapControlSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Example: a 400 by 300 host is too small because its height is under 350.
            IsMapTooSmall = e.NewSize.Width < 350 || e.NewSize.Height < 350;
        }

        /// <summary>
        /// Returns the list of items in the map host. This may not be the full set of items, only the ones within the ViewArea.
        /// To add items to map host, use add items.
        /// </summary>
        /// <returns></returns>
        public IList<IMapObject> GetMapObjects()
        {
            // Returns a copy, so callers may enumerate while the host adds or removes items.
            return new List<IMapObject>(m_mapObjects.Values);
        }

        /// <summary>
        /// Get all static map objects in the map host. Does not include map monitored items.
        /// </summary>
        /// <returns></returns>
        public IList<IMapObject> GetStaticMapObjects()
        {
            // The static list is locked because it is also read and written off the UI thread; the
            // copy is taken under the lock.
            lock (m_staticMapObjects)
            {
                return new List<IMapObject>(m_staticMapObjects);
            }
        }

        /// <summary>
        /// Returns a copy of the identifiers of the map objects in the display.
        /// </summary>
        public HashSet<Guid> GetMapObjectIds()
        {
            return new HashSet<Guid>(m_mapObjects.Keys.ToList());
        }

        /// <summary>
        /// True when the map has reached its max zoom level to refresh the results with no aggregation
        /// </summary>
        private bool IsMaxZoomLevelToCluster()
        {
            // The ESRI engine stops clustering at a configured zoom level; other engines cluster
            // until the maximum zoom level.
            return (MapEngine is IEsriEngine) ? m_clusterUntilZoomLevel <= m_zoomLevel : IsAtMaxZoomLevel;
        }

        /// <summary>
        /// Async void event handler: exceptions after the first await are not observed by the
        /// caller, which is why the await is wrapped in a catch.
        /// </summary>
        private async void OnMapObjectBuilderServiceInvalidated(object sender, InvalidatedEventArgs e)
        {
            var map = GetMap(m_mapId);
            var context = new MapObjectBuilderContext(
                map?.EntityGuid ?? Guid.Empty,
                m_viewArea,
                m_scaleFactor,
                MapControlContext?.Page,
                MapControlContext?.TileState);

            // Changes are ignored when no map is loaded or when the event does not apply to this
            // map, view area, scale and page.
            if (map != null && e.IsSupported(context))
            {
                var needsRefresh = false;

                var added = e.AddedItems;
                if (added?.Count > 0)
                {
                    var filtered = FilterMapObjects(added);
                    if (filtered != null)
                    {
                        // When adding new items, costly filtering is limited in scope to the items to be added and the ones
                        // inside the view area.
                        var items = filtered.GetMapObjectsInView(MapEngine, m_viewArea);

                        var builder = new CustomMapLayerDescriptorBuilder(m_workspace);
                        var layerDescriptors = builder
                            .AddLayerNames(CustomMapLayerFieldHelper.GetCustomMapLayerFieldValues(m_proxy, items))
                            .AddFovLayerNames(CustomMapLayerFieldHelper.GetCustomMapLayerFovFieldValues(m_proxy, items))
                            .AddExistingLayers(map?.Layers)
                            .Build();

                        if (LayerManager.TryAddCustomLayers(MapEngine, layerDescriptors, true))
                        {
                            LayersChanged?.Invoke(this, EventArgs.Empty);
                        }

                        UpdateMapObjectOverrideLayerIds(items);

                        // Loading the icons required for the items changes needs to be done on the UI thread.
                        LoggerExtensions.TracePerformance(
                            m_logger,
                            $"Map invalidate: {added.Count} items to add, {filtered.Count} after filtering, {items.Count} in view area.");

                        // When new items are added to the map, with or without being in the view area, we need to refresh to see if they fall in the view area 
                        needsRefresh = items.Exists(item => item.IsClusterable);

                        try
                        {
                            AddMapObjectsToList(filtered);
                            await m_mapItemsDisplayOptimizer.AddAndClusterizeItemsAsync(items, CreateViews, Clusterize, ShowViews, e.ForceUpdate, IsMaxZoomLevelToCluster());
                        }
                        catch
                        {
                            // do nothing as it might be that during addition this has been disposed
                        }

                        // Without a pending refresh, alarm notifications are updated now;
                        // otherwise the refresh covers it.
                        if (!needsRefresh)
                        {
                            m_mapMonitoring?.UpdateAlarmsNotifications();
                        }
                    }
                }

                var removed = e.RemovedItems;
                if (removed?.Count > 0)
                {
                    // Removals inside the view area require a refresh so clusters are recomputed.
                    var anyInView = removed.GetMapObjectsInView(MapEngine, m_viewArea).Any();
                    needsRefresh |= anyInView;

                    // There is no need to perform costly filtering, because removal does not create layers.
                    LoggerExtensions.TracePerformance(m_logger, $"Map invalidate: {removed.Count} items to remove. Any item in view area: {anyInView}.");
                    var action = new Action(() =>
                    {
                        Remove(removed);
                    });

                    // Removal is queued on the UI thread without waiting.
                    this.Dispatcher.BeginInvoke(action).Task.FireAndForget();
                }

                var invalidated = e.InvalidatedItems;
                if (invalidated != null)
                {
                    var viewsToCreate = new List<IMapObject>();
                    // Only items already known to the host are considered; unknown invalidated
                    // items are ignored.
                    foreach (var item in invalidated.Where(i => m_mapObjects.ContainsKey(i.Guid)))
                    {
                        var view = GetView(item.Guid);
                        if (view == null)
                        {
                            // might need to be created, but depending on view area. Create can be delegated safely to invalidate.
                            viewsToCreate.Add(item);
                        }
                        else
                        {
                            // Refresh view since data changed, no need to update the whole layer
                            view.Invalidate(MapObjectValidFlags.All, true);
                        }
                    }

                    var invalidatedViewsCount = viewsToCreate.Count;
                    // Missing views are created only for items now inside the view area; others
                    // stay without a view until they scroll into view.
                    viewsToCreate = viewsToCreate.GetMapObjectsInView(MapEngine, m_viewArea);

                    if (viewsToCreate.Any())
                    {
                        var action = new Action(() =>
                        {
                            var createdCount = 0;

                            CreateViews(viewsToCreate);
                            foreach (var item in viewsToCreate)
                            {
                                var view = GetView(item.Guid);
                                if (view != null)
                                {
                                    view.Invalidate(MapObjectValidFlags.All, true);
                                    createdCount++;
                                }
                            }

                            LoggerExtensions.TracePerformance(m_logger, $"Map invalidate: {viewsToCreate.Count} views to create for items that moved into view area. {createdCount} views created.");
                        });

                        // After the views are created, it should just update the icons, which is safe, but should be done on the UI thread.
                        this.Dispatcher.Invoke(action);
                    }
                    else if (invalidatedViewsCount > 0)
                    {
                        LoggerExtensions.TracePerformance(m_logger, $"Map invalidate: {invalidatedViewsCount} invalidated views will not be created, because none are inside the view area.");
                    }
                }

                var updates = e.Updates;
                if (updates != null)
                {
                    // Apply the updates to the corresponding item, wether it is clustered or not.
                    foreach (var update in updates)
                    {
                        var view = GetView(update.Id);
                        // Updates for items without a view, for example clustered or out of view,
                        // are dropped.
                        view?.Invalidate(update.Flags, update.IsLocalUpdate);
                    }
                }

                if (needsRefresh)
                {
                    // If any of the changed items is in the map view, we need to refresh the map, because clustering may produce new results or we need to ask the monitoring tile to be refreshed
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        RequestMonitoringUpdate = true;
                        // The refresh is delayed by m_invalidateClusteredItemsDelay so bursts of
                        // changes lead to one query.
                        InvalidateMapObjects(m_invalidateClusteredItemsDelay);
                    })).Task.FireAndForget();
                }
            }
        }

        private void OnMapEngineLatencyDetected(object sender, Int32 delay)
        {
            LoggerExtensions.TracePerformance(m_logger, $"Web request took {delay}ms. If you are experiencing issues, verify your network configuration, such as the web proxy.");
        }

        private void OnMapEngineLoaded(object sender, EventArgs e)
        {
            // Set the map control object only after the map engine is loaded.
            MapControl = m_geographicMapCanvas.m_mapCtl;

            if (MapEngine != null)
            {
                m_maxZoomLevel = MapEngine.GetMaxZoomLevel();
            }

            // ESRI engine fires the Loaded event before the Pending View Area is actually applied.
            // We meed to take special care for it and put it back a little later in the rendering chain.
            if (m_pendingViewArea != null && !(MapEngine is IEsriEngine))
            {
                m_geographicMapCanvas.ViewArea = m_pendingViewArea.Value;
                ViewArea = m_pendingViewArea.Value;
                m_pendingViewArea = null;
            }

            m_isReady = true;
            m_isMapEngineLoaded = true;

            if (MapEngine is IBeNomadEngine)
            {
                IsMapEngineReady = true;
            }

            // A refresh of the current map does not raise MapEngineReady again; the flag is reset
            // right after.
            if (!m_refreshCurrentMap && MapEngineReady != null)
            {
                MapEngineReady.Invoke(this, EventArgs.Empty);
            }

            m_refreshCurrentMap = false;

            // The map is completly loaded, but the map objects have not been loaded with
            // the right positions, LoadMapObjects does not load when m_isMapEngineLoaded.
            // Need to wait until the view area is applied before fetching the items, this is done
            // in OnTimerTick inside BeNomad.MapEngine.
            m_isMapEngineLoadedLoadMapObjectsPending = true;
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // The flag is re-checked because a later step may have cleared it before this
                // queued action runs.
                if (m_isMapEngineLoadedLoadMapObjectsPending)
                {
                    LoadMapObjects();
                }
            }));
        }

        private void OnMapEngineMouseUp(object sender, MapMouseEventArgs e)
        {
            // Survey all topmost Kml Layer to see which handlers they have.
            var layersHit = new List<KmlLayer>();
            // Each KML layer is hit-tested at the mouse position; a layer is recorded once per hit
            // visual, so it can appear more than once.
            foreach (var layer in m_geographicMapCanvas.LayersManager.Layers.Where(x => x is KmlLayer))
            {
                if (layer is KmlLayer topKMl)
                {
                    var mousePosition = Mouse.GetPosition(this);

                    VisualTreeHelper.HitTest(topKMl, topKMl.HitTestFilter, (result) =>
                    {
                        // Record HitTest info
                        if (result.VisualHit is IVisualIdentity)
                        {
                            layersHit.Add(layer as KmlLayer);
                        }

                        return HitTestResultBehavior.Continue;
                    }, new PointHitTestParameters(mousePosition));
                }
            }

            // Find the layer with the highest ZIndex and execute its handler.
            var leadLayerZIndex = -1;
            KmlLayer leadLayer = null;
            foreach (var layer in layersHit)
            {
                var curZIndex = Panel.GetZIndex(layer);
                if (leadLayerZIndex < curZIndex)
                {
                    leadLayer = layer;
                    leadLayerZIndex = curZIndex;
                }
            }

            leadLayer?.PerformHitTest();
        }

        private void OnMapEngineReady(object sender, EventArgs e)
        {
            IsMapEngineReady = true;

            this.Dispatcher.SafeBeginInvoke(new Action(() =>
            {
                if (m_disposed)
                {
                    return;
                }
                // ESRI engine fires the ready event before the Pending View Area is actually applied.
                // We meed to take special care for it and put it back a little later in the rendering chain.
                if (m_pendingViewArea != null && m_geographicMapCanvas != null)
                {
                    m_geographicMapCanvas.ViewArea = m_pendingViewArea.Value;
                    ViewArea = m_pendingViewArea.Value;
                    m_pendingViewArea = null;
                }

                if (m_applyPreviousViewOnLoaded)
                {
                    var map = GetMap(MapId);
                    ApplyPreviousView(map);
                }

                // Add the objects that where resolved in the cache.
                if (m_mapObjectsToAdd.Any())
                {
                    AddDeferredMapObjects();
                }
            }));
        }

        private static void OnIsLoadingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is MapHost host)
            {
                host.OnIsLoadingChanged();
            }
        }

        private void OnIsLoadingChanged()
        {
            // The cursor override is global, so it is cleared when loading ends to restore the
            // normal cursor everywhere.
            if (IsLoading == false)
            {
                Mouse.OverrideCursor = null;
            }
            else
            {
                Mouse.OverrideCursor = Cursors.Wait;
            }

            Cursor = Mouse.OverrideCursor;

            // Starting a load marks the engine as not loaded and not ready until its events fire
            // again.
            if (IsLoading)
            {
                m_isMapEngineLoaded = false;
                IsMapEngineReady = false;
            }
        }

        private void OnSelectMapButtonClicked(object sender, RoutedEventArgs e)
        {
            EnsureNavigationMenuIsCreated();

            // Note that this may fail but since unsaved maps do not have an associated area, this will happen. In that case nothing will get highlighted.
            if (!m_navigationMenu.SelectEntity(MapId))
            {
                var map = m_proxy.EntityManager.GetEntity<IBOMap>(MapId);
                if (map != null)
                {
                    m_navigationMenu.SelectEntity(map.AssociatedArea);
                }
            }

            m_navigationMenu.Refresh();

            // The bubble popup will automatically Focus its content when opened.
            m_browserPopup = new Lantedor.Windows.Controls.BubblePopup
            {
                BubbleContent = m_navigationMenu,
                DesiredPosition = BubblePosition.Left,
                PlacementTarget = sender as UIElement,
                IsOpen = true,
            };
        }

        private void OnEllipsisButtonClicked(object sender, RoutedEventArgs e)
        {
            // Show the secondary commands on ellipsis button click.
            if (sender is Button button)
            {
                var contextMenu = button.ContextMenu;
                if (contextMenu != null)
                {
                    contextMenu.PlacementTarget = button;
                    // A second click on the ellipsis closes the menu it opened.
                    contextMenu.IsOpen = !contextMenu.IsOpen;
                    contextMenu.UpdateLayout();
                }

                // Opening the menu leaves area-zoom and send-to-tiles modes so they do not act on
                // the next map click.
                m_geographicMapCanvas.IsAreaZoomMode = false;
                IsSendToTilesMode = false;
            }
        }
    }
}
