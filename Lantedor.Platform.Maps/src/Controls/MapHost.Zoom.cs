/*
 * Moves the map viewport onto entities and map views, selects them, and opens their tile content,
 * along with zoom, key, invalidation and view-lookup helpers of the host control. Entity requests
 * go through FindAndZoomOnEntity or FindAndSelectEntity, which resolve the owning area and either
 * act on the current map or switch MapId. ZoomOnEntity then finds the view, and ZoomOnView does
 * the actual zoom, selection and tile work. RequestedEntity is the shared state between these
 * steps: it is set when a request starts, and ZoomOnView clears it once a view has been handled.
 * Most viewport and selection changes are queued on the Dispatcher rather than applied inline.
 */
#region Using Directives

using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Geometry;
using Lantedor.Mapping.Controls;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.Common.Core.CustomFields;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Extensions;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Items;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Windows.Data.Automation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;

#endregion Using Directives

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Interaction logic for MapHost.xaml
    /// </summary>
    public partial class MapHost : UserControl, IMapHost
    {
        public void ZoomOnEntity(RequestedEntityContext context)
        {
            // A locked display ignores every zoom request; ZoomOnView checks this again when its
            // queued action runs.
            if (MapEngine?.LockDisplay == true)
            {
                return;
            }
            var entityId = context.EntityGuid;
            var fields = context.Fields;
            var requestedObject = context.MapObject;
            // An empty entity id makes the whole call a no-op, even when the context carries a map
            // object.
            if (entityId != Guid.Empty)
            {
                // With an explicit map object the view is matched by its own Guid; otherwise it is
                // matched by the first view whose map object links to the entity.
                var view = requestedObject == null ?
                           GetViews().FirstOrDefault(v => v.MapObject?.Link == entityId) :
                           GetViews().FirstOrDefault(v => v.Id == requestedObject.Guid);


                // No view exists yet for the entity, so the raw map object on the current map is
                // used for positioning instead.
                if (view == null)
                {
                    var map = GetMap(m_mapId);
                    if (map != null)
                    {
                        // The explicit map object wins over a lookup; the lookup takes the first
                        // map object linked to the entity, and nothing happens if neither is
                        // found.
                        var mapObject = requestedObject ?? (Lantedor.Platform.Interfaces.Maps.IMapObject)map.MapObjects.FirstOrDefault(f => f.Link == entityId);
                        if (mapObject != null)
                        {
                            // Recorded before the queued action runs; ZoomOnView reads
                            // RequestedEntity when it is non-null to narrow the selection to this
                            // entity.
                            this.RequestedEntity = context;
                            Action action =
                                () =>
                                {
                                    // Unlocked zoom sets a zero-size rectangle whose corners are
                                    // both the object's point, e.g. (45.5, -73.6, 45.5, -73.6),
                                    // leaving RequestedEntity set.
                                    if (!LockZoom)
                                    {
                                        var viewArea = new LatLngRectangle(mapObject.Latitude,
                                                                           mapObject.Longitude, mapObject.Latitude,
                                                                           mapObject.Longitude);
                                        this.ViewArea = viewArea;
                                    }
                                    else
                                    {
                                        // Locked zoom keeps the current extent and only recentres
                                        // on the object, and the request is considered done here.
                                        this.RequestedEntity = null;
                                        var viewArea = GetRectCenteredOnCoords(new Coordinate(mapObject.Latitude, mapObject.Longitude), this.m_geographicMapCanvas.ViewArea);
                                        ViewArea = viewArea;
                                    }
                                };
                            this.Dispatcher.BeginInvoke(action);
                        }
                    }
                }
                else
                {
                    // Queued rather than applied directly; both this and the ZoomOnView action
                    // below use BeginInvoke at the same default priority, so the add runs first.
                    Action action = () => this.SelectedItems.Add(entityId);
                    this.Dispatcher.BeginInvoke(action);
                    // The view's layer is made visible so the zoomed item is not hidden by a
                    // switched-off layer.
                    Guid layerId = view.GetLayerId();
                    if ((layerId != Guid.Empty) && (this.LayerManager != null))
                    {
                        IMapLayer layer;
                        // Views supporting a fallback layer resolve through TryGetLayer with their
                        // fallback id; others use a plain GetLayer by id.
                        var fallbackSupport = view as IFallbackLayerSupport;
                        if (fallbackSupport != null)
                        {
                            layer = this.LayerManager.TryGetLayer(layerId, fallbackSupport.LayerFallbackId);
                        }
                        else
                        {
                            layer = this.LayerManager.GetLayer(layerId);
                        }

                        if (layer != null)
                        {
                            this.LayerManager.ShowLayer(layer.Id);
                            var visualLayer = layer as MapVisualsLayer;
                            if (visualLayer != null)
                            {
                                visualLayer.IsDisplayed = true;
                            }
                        }
                    }

                    // This overload passes displayTile as true, so the tile for the event fields
                    // may be shown.
                    ZoomOnView(view, fields);
                }
            }
        }

        /// <summary>
        /// Empty ids and unknown views are ignored; the zoom runs without fields and without
        /// displaying a tile.
        /// </summary>
        public void ZoomOnView(Guid viewId)
        {
            if (viewId != Guid.Empty)
            {
                IMapObjectView view = GetView(viewId);
                if (view != null)
                {
                    this.ZoomOnView(view, null, false);
                }
            }
        }

        /// <summary>
        /// A null view is ignored here, unlike the fields overload below, which passes it on
        /// unchecked.
        /// </summary>
        public void ZoomOnView(IMapObjectView view)
        {
            if (view != null)
            {
                this.ZoomOnView(view, null, false);
            }
        }

        /// <summary>
        /// Used for event-driven zooms, so a tile is displayed whenever the fields qualify.
        /// </summary>
        public void ZoomOnView(IMapObjectView view, FieldsCollection fields)
        {
            ZoomOnView(view, fields, true);
        }

        /// <summary>
        /// All work is queued on the Dispatcher, so the viewport, selection and tile change after
        /// this method returns. A null view still adjusts the zoom level but skips selection and
        /// tiles.
        /// </summary>
        public void ZoomOnView(IMapObjectView view, FieldsCollection fields, bool displayTile)
        {
            Action action =
                () =>
                {
                    // Rechecked at run time because the display may have been locked after the
                    // action was queued.
                    if (MapEngine?.LockDisplay == true)
                    {
                        return;
                    }

                    var map = GetMap(this.MapId);

                    if (map != null)
                    {
                        // A pending request narrows the selection: every selected id other than
                        // the requested entity is dropped, and only this view stays in the current
                        // selection.
                        if (this.RequestedEntity != null)
                        {
                            this.SelectedItems?.RemoveAll(t => t != this.RequestedEntity.EntityGuid);

                            // This lambda reads view.MapObject only when view is not null; with
                            // no view nothing is removed here.
                            this.m_currentlySelected?.RemoveAll(
                                x => view != null && x.MapObject.Guid != view.MapObject.Guid);

                            if (view != null)
                            {
                                view.IsSelected = true;
                                this.m_currentlySelected?.Add(view);

                                // A view without an engine is initialised against this host before
                                // its content is shown.
                                if (view.MapEngine == null)
                                {
                                    view.Initialize(this.m_workspace, this);
                                }

                                (view as IContentSupport)?.ShowContent();
                            }
                        }
                        // Map items zoom to a rectangle sized from the item; other views fall back
                        // to a fixed zoom level plus recentring.
                        MapItem mapItem = view as MapItem;
                        if (mapItem != null)
                        {
                            LatLngRectangle viewArea;
                            if (!LockZoom)
                            {
                                // The rectangle is derived from the item's own size scaled by
                                // m_viewAreaZoomRatio.
                                viewArea = mapItem.GetRectRatioedOnMapItemSize(m_viewAreaZoomRatio);
                            }
                            else
                            {
                                // With zoom locked only the centre moves; the canvas keeps its
                                // current extent.
                                viewArea = GetRectCenteredOnCoords(new Coordinate(mapItem.Latitude, mapItem.Longitude), m_geographicMapCanvas.ViewArea);
                            }

                            if (this.m_geographicMapCanvas != null)
                            {
                                this.m_geographicMapCanvas.ViewArea = viewArea;
                            }
                            AdjustCenterOffset();
                        }
                        else
                        {
                            // Provider-backed maps stop five levels short of their maximum; e.g.
                            // MaxZoom 18 gives level 13, while a map with an empty ProviderId uses
                            // 18.
                            this.m_geographicMapCanvas.ZoomLevel = (map.ProviderId != Guid.Empty ? map.MaxZoom - 5 : map.MaxZoom);

                            if (view != null)
                                this.Center = new Coordinate(view.Location.Latitude, view.Location.Longitude);

                            AdjustCenterOffset();
                        }

                        var eventService = this.m_workspace.Services.Get<IEventService>();
                        // This branch needs fields, an event service and a view together; when
                        // they exist but the alarm and tile checks below both fail, nothing
                        // further is done.
                        if (fields != null && eventService != null && view != null)
                        {
                            // A missing AlarmGuid field yields Guid.Empty, which means the fields
                            // describe an event rather than an alarm.
                            Guid alarmGuid = fields.GetValueOrDefault<Guid>("AlarmGuid");

                            if ((alarmGuid != Guid.Empty) || eventService.CanBeDisplayedInTile(fields))
                            {
                                // Selecting only when the view is not already selected avoids
                                // toggling or reselecting an item that is already chosen.
                                if (this.m_currentlySelected?.Find(x => x.UniqueId == view.Id) == null)
                                {
                                    SelectItem(view, true);
                                }
                                if (displayTile)
                                {
                                    var tileBuilder = this.m_workspace.Services.Get<ITileContentBuilderService>();
                                    if (tileBuilder != null)
                                    {
                                        // When the fields carry both a timestamp and a camera, the
                                        // camera entry is removed from the caller's collection
                                        // before the tile is built.
                                        if (fields.Contains("EventTimestamp")
                                            && fields.Contains("CameraGuid"))
                                        {
                                            fields.Remove("CameraGuid");
                                        }

                                        var tileContent = tileBuilder.Build(fields);
                                        if (tileContent != null)
                                        {
                                            DisplayTile(view, tileContent, displayCorrectSide: true);

                                            // Playback seeking happens only for non-alarm events;
                                            // alarm tiles keep their own playback.
                                            if (alarmGuid == Guid.Empty)
                                            {
                                                //Update video playback time with event timestamp.

                                                var firstVideoContent = tileContent.Contents?.FirstOrDefault(c => c is IVideoContent && !(c is IVideoFileContent));
                                                // The first live video content is taken; file-based
                                                // video content is skipped by the filter above.
                                                var videoContent = firstVideoContent as IVideoContent;

                                                if (videoContent != null && fields.Contains("EventTimestamp"))
                                                {
                                                    // The cast requires the EventTimestamp field to hold
                                                    // a DateTime value.
                                                    videoContent.ApplyPlayback((DateTime)fields["EventTimestamp"]);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (view != null)
                        {
                            // Without event fields the view is selected and its content shown, but
                            // only if it is not already in the current selection.
                            if (this.m_currentlySelected?.Find(x => x.UniqueId == view.Id) == null)
                            {
                                SelectItem(view, true);
                                (view as IContentSupport)?.ShowContent();
                            }
                            // Tiles open only for items that carry an entity identity and only
                            // when displayTile is true.
                            if (view is IIdentityItem && displayTile)
                            {
                                // Alarms and alarm shapes take the alarm single-click path instead
                                // of building an entity tile.
                                if (view is Alarm || (view is ShapeItem && ((ShapeItem)view).IsAlarmShape))
                                {
                                    AlarmSupportHelper.HandleAlarmSingleClick(view as MapItem, this.m_workspace, ((IIdentityItem)view).EntityId, ((IAlarmSupport)view).AlarmState);
                                }
                                else
                                {
                                    var tileBuilder = this.m_workspace.Services.Get<ITileContentBuilderService>();
                                    if (tileBuilder != null)
                                    {
                                        var tileContent = tileBuilder.Build(((IIdentityItem)view).EntityId);
                                        if (tileContent != null)
                                        {
                                            DisplayTile(view, tileContent, displayCorrectSide: true);
                                        }
                                    }
                                }
                            }
                        }
                        if (view != null)
                        {
                            // The pending request is cleared only when a view was actually
                            // handled, so a null view leaves it for a later call.
                            this.RequestedEntity = null;
                        }
                    }
                };
            this.Dispatcher.BeginInvoke(action);
        }

        public void ZoomIn()
        {
            m_geographicMapCanvas.ZoomIn();
        }

        public void ZoomOut()
        {
            m_geographicMapCanvas.ZoomOut();
        }

        /// <summary>
        /// The entity must exist in the entity manager before any area lookup is tried.
        /// </summary>
        public void FindAndSelectEntity(RequestedEntityContext context, bool changeMapAutomatically)
        {
            var entityId = context.EntityGuid;
            if (m_proxy?.EntityManager != null && m_mapService != null &&
                m_proxy.EntityManager.GetEntity<IBOEntity>(entityId) != null)
            {
                IBOEntity area;
                // Without automatic map change the map service chooses the area through
                // SelectAreaFromEntity; with it, the first area returned for the entity is used.
                if (!changeMapAutomatically)
                {
                    area = this.m_mapService.SelectAreaFromEntity(entityId);
                }
                else
                {
                    area = this.m_mapService.GetAreasFromEntity(entityId).FirstOrDefault();
                }

                if (area != null)
                {
                    this.RequestedEntity = context;
                    var map = GetMap(this.MapId);
                    // On the current map the entity's view is selected in place; if no view exists
                    // yet, RequestedEntity stays set.
                    if (map != null && map.EntityGuid == area.EntityGuid)
                    {
                        var view = GetViews().FirstOrDefault(v => v.MapObject?.Link == entityId);
                        if (view != null)
                        {
                            SelectItem(view, true);
                            this.RequestedEntity = null;
                        }
                    }
                    else
                    {
                        // A different area switches the map and leaves RequestedEntity set for the
                        // zoom path.
                        this.MapId = area.EntityGuid;
                    }
                }
            }
        }

        public void FindAndZoomOnEntity(RequestedEntityContext context, bool changeMapAutomatically)
        {
            var entityId = context.EntityGuid;
            var fields = context.Fields;
            if (m_proxy?.EntityManager != null && m_mapService != null)
            {
                IBOEntity entity = m_proxy.EntityManager.GetEntity<IBOEntity>(entityId);

                if (entity != null)
                {
                    // Alarms are routed to FindAndZoomOnAlarm with the same fields and map-change
                    // flag.
                    if (entity is IBOAlarm)
                    {
                        FindAndZoomOnAlarm(entity as IBOAlarm, fields, changeMapAutomatically);
                    }
                    else
                    {
                        IBOEntity area;
                        if (!changeMapAutomatically)
                        {
                            area = this.m_mapService.SelectAreaFromEntity(entityId);
                        }
                        else
                        {
                            area = this.m_mapService.GetAreasFromEntity(entityId).FirstOrDefault();
                        }

                        if (area != null)
                        {
                            this.RequestedEntity = context;
                            var map = this.GetMap(this.MapId);
                            // Zooming happens only when the area is the map already shown;
                            // otherwise the map is switched with the request left pending.
                            if (map != null && map.EntityGuid == area.EntityGuid)
                            {
                                this.ZoomOnEntity(context);
                            }
                            else
                            {
                                this.MapId = area.EntityGuid;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new list combining blocking views and walls, built while holding the m_views
        /// lock, so callers may change it freely.
        /// </summary>
        public IList<IFieldOfViewBlockingItem> GetFieldOfViewBlockingItems()
        {
            lock (m_views)
            {
                var result = new List<IFieldOfViewBlockingItem>(this.m_blockingViews);
                result.AddRange(this.Walls);
                return result;
            }
        }

        /// <summary>
        /// Refreshes plain bubbles first, then alarm notifications when monitoring exists, then
        /// tile bubbles.
        /// </summary>
        public void RefreshBubblesAndAlarms()
        {
            RefreshBubbles();
            m_mapMonitoring?.UpdateAlarmsNotifications();
            RefreshTileBubbles();
        }

        public void RefreshBubbles()
        {
            if (m_bubbleManager != null)
            {
                this.m_bubbleManager.RefreshBubbles();
            }
        }

        /// <summary>
        /// Runs the normal right-button-up handling, then the single right-click logic, and marks
        /// the event handled so it does not bubble further.
        /// </summary>
        public void OnMouseRightClick(MouseButtonEventArgs e)
        {
            OnMouseRightButtonUp(e);
            HandleSingleRightClick();
            e.Handled = true;
        }

        /// <summary>
        /// The view area is applied only when its centre is valid for the given map; otherwise the
        /// current view is kept.
        /// </summary>
        public void SafeApplyViewArea(LatLngRectangle viewArea, IBOMap map)
        {
            if (IsViewAreaValid(viewArea.Center, map))
            {
                this.ViewArea = viewArea;
            }
        }

        public void ExportOrPrintCurrentMapView(bool exportView = true)
        {
            m_geographicMapCanvas.ExportOrPrintView(MapId, null, exportView);
        }

        /// <summary>
        /// Users without the ChangeTileContext privilege get no display at all, not even the
        /// override event.
        /// </summary>
        protected virtual void DisplayEntities(IList<Guid> entities,
                                               bool forceDisplay, int? monitorId, bool displayInNewTask)
        {
            if (!this.m_workspace.Privileges.HasPrivilege(Privilege.ChangeTileContext))
            {
                return;
            }

            var entitiesHandled = false;

            // Subscribers to OverrideDisplayEntities can take over the display by setting Handled
            // on the arguments.
            var handler = this.OverrideDisplayEntities;
            if (handler != null)
            {
                var args = new DisplayEntitiesEventArgs(entities, forceDisplay, monitorId, displayInNewTask);
                handler(this, args);
                entitiesHandled = args.Handled;
            }

            if (!entitiesHandled)
            {
                var pageService = this.m_workspace.Services.Get<IPageService>();
                if (pageService != null)
                {
                    // Entities are prefetched with their valid custom-field categories before the
                    // page service displays them.
                    PrefetchHelper.PrefetchEntitiesStandard(m_workspace.Proxy, entities, CustomFieldCategories.ValidFlags);

                    // Opening in a new task ends any drag in progress first.
                    if (displayInNewTask)
                    {
                        this.OnEndDrag();
                    }

                    // A monitor id chooses the overload that targets that monitor; without one the
                    // page service picks the target.
                    if (monitorId != null)
                    {
                        pageService.DisplayEntities(entities, forceDisplay, monitorId.Value, displayInNewTask);
                    }
                    else
                    {
                        pageService.DisplayEntities(entities, forceDisplay, displayInNewTask);
                    }
                }
            }
        }

        public IMapObjectView GetView(Guid id)
        {
            // A missing id leaves view at its default, so null is returned.
            this.m_views.TryGetValue(id, out var view);
            return view;
        }

        public IList<IMapObjectView> GetViews()
        {
            // Returns a snapshot copy of the views, so callers can enumerate it while views are
            // added or removed.
            return new List<IMapObjectView>(this.m_views.Values);
        }

        public void InvalidateMapObjects(TimeSpan? invalidateDelay=null)
        {
            // No refresh runs without an engine or while the map is panning.
            if (MapEngine == null || MapEngine.IsPanning)
            {
                return;
            }

            // TickCount is in milliseconds and is compared against the delay in milliseconds; an
            // explicit delay overrides m_invalidateDelay.
            var now = Environment.TickCount;
            var delay = invalidateDelay ?? this.m_invalidateDelay;

            // If it's been too soon since we last invalidated and there isn't already a pending invalidation, throttle invalidating
            if (now - this.m_lastInvalidateTick < delay.TotalMilliseconds)
            {
                // A timer that is already running means a refresh is pending, so extra calls
                // within the window collapse into it.
                if ((this.m_invalidateTimer != null) && this.m_invalidateTimer.IsEnabled)
                {
                    return;
                }

                if (this.m_invalidateTimer == null)
                {
                    // This constructor starts the timer immediately; the Stop and Start below
                    // restart its countdown from now in both branches.
                    this.m_invalidateTimer = new DispatcherTimer(
                        delay, DispatcherPriority.Normal, this.OnTimerInvalidateTick, Dispatcher.CurrentDispatcher);
                }
                else
                {
                    this.m_invalidateTimer.Interval = delay;
                }

                this.m_invalidateTimer.Stop();
                this.m_invalidateTimer.Start();

                // E.g. with a 200 ms delay, a last tick at 1000 and now at 1100, 100 < 200
                // schedules the timer and the last tick becomes 1100; a later call at 1300 runs
                // Query directly.
                this.m_lastInvalidateTick = now;
            }
            else
            {
                // Outside the throttle window the map objects are recalculated immediately, with
                // IsCalculatingItems set first.
                IsCalculatingItems = true;
                Query();
            }
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // Automation peers are created only when enabled globally; otherwise null means this
            // control exposes no peer.
            if (AutomationPeerHelper.EnableAutomationPeers)
            {
                return base.OnCreateAutomationPeer();
            }
            return null;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            var modifiers = e.KeyboardDevice.Modifiers;
            // The mode state is refreshed on every key press before any hotkey is handled.
            this.UpdateModeState();
            if (e.KeyboardDevice.IsKeyDown(Key.LeftAlt) && e.KeyboardDevice.IsKeyDown(Key.LeftCtrl))
            {

                // If we're already showing names on a hotkey event (LEFT-ALT+LEFT-CTRL pressed twice) or if there are more than 100 items on the map
                // then don't do anything, user has to release both(either one of them) keys in order to restart the notifications.

                if (m_currentlyDisplayingNameNotifications.Count == 0)
                {
                    // Names are shown only when no name notifications are active and at most 100
                    // map items are visible; above that limit the key is still consumed but
                    // nothing is displayed.
                    var viewItems = GetViews().OfType<MapItem>().ToList();

                    if (viewItems.Count(item => item.IsVisible) <= 100)
                    {
                        m_currentlyDisplayingNameNotifications.Clear();

                        foreach (var viewItem in viewItems)
                        {
                            if (viewItem.IsVisible)
                            {
                                // Only entity, shape and image items carry an entity id; any other
                                // item type yields Guid.Empty and gets no name.
                                Guid entityId = viewItem is EntityMapItem
                                    ? ((EntityMapItem)viewItem).EntityId
                                    : viewItem is ShapeItem
                                        ? ((ShapeItem)viewItem).EntityId
                                        : viewItem is ImageItem
                                            ? ((ImageItem)viewItem).EntityId
                                            : Guid.Empty;

                                if (entityId != Guid.Empty)
                                {
                                    var entity = m_proxy.EntityManager.GetEntity<IBOEntity>(entityId);

                                    // Items already showing a top-most notification keep it and
                                    // are not given a name label.
                                    if (entity != null && !HasTopMostNotification(viewItem))
                                    {
                                        var textBlock = new TextBlock
                                        {
                                            Text = entity.Name,
                                            Foreground = Brushes.White,
                                            Margin = new Thickness(4)
                                        };

                                        DisplayContent(viewItem, textBlock, null, false, true);

                                        // Tracked so OnKeyUp can hide exactly these notifications.
                                        m_currentlyDisplayingNameNotifications.Add(viewItem);
                                    }
                                }
                            }
                        }
                    }
                    e.Handled = true;
                }
            }
            else if (modifiers == (ModifierKeys.Control | ModifierKeys.Shift) && e.Key == Key.A &&
                     m_diagnostic.Visibility != Visibility.Visible)
            {
                // Ctrl+Shift+A with exactly those modifiers refreshes and shows the diagnostic
                // panel; the event is not marked handled.
                this.m_diagnostic.Refresh(this);
                this.m_diagnostic.Visibility = Visibility.Visible;
            }

            if (!e.Handled)
            {
                // Unhandled keys go to the canvas only when there are no tile bubbles or Control
                // is the sole modifier; a null bubble manager makes the count check false.
                if (this.m_bubbleManager?.TileBubbles?.Count == 0 || Keyboard.Modifiers == ModifierKeys.Control)
                {
                    this.m_geographicMapCanvas.OnExternalKeyDown(e);
                }
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Key-ups after disposal are ignored entirely.
            if (this.m_disposed)
            {
                return;
            }

            // Any key release hides the diagnostic panel and all hotkey name labels, so releasing
            // either hotkey key ends the display.
            this.m_diagnostic.Visibility = Visibility.Collapsed;

            if (m_currentlyDisplayingNameNotifications.Count > 0)
            {
                foreach (var viewItem in m_currentlyDisplayingNameNotifications)
                {
                    HideNotification(viewItem);
                }

                m_currentlyDisplayingNameNotifications.Clear();
            }
            base.OnKeyUp(e);
            // Mode state is recomputed after base handling so it reflects the released key.
            UpdateModeState();
        }

        protected void OnDesignerSurfacePreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Resets the cursor to an arrow when a mouse button is released over the designer
            // surface.
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Update layer IDs overrides from custom entity data.
        /// </summary>
        /// <param name="mapObjects"></param>
        private void UpdateMapObjectOverrideLayerIds(IEnumerable<IMapObject> mapObjects)
        {
            // Without a proxy no custom fields can be read, so existing overrides stay unchanged.
            if (m_proxy == null)
                return;

            // Only objects supporting layer overrides are queried; a null Link becomes Guid.Empty.
            var entityIds = mapObjects.Where(obj => obj is IOverrideLayerIdSupport).Select(mapObject => mapObject.Link.GetValueOrDefault());
            var customFieldName = "CustomMapLayer";
            var customFields = CustomFieldHelper.GetCustomFieldsForEntities(m_proxy,
                entityIds, customFieldName);

            // When no entity has the CustomMapLayer field, every override is left as it was
            // instead of being reset.
            if (!customFields.Any())
                return;

            foreach (var mapObject in mapObjects)
            {
                var obj = mapObject as IOverrideLayerIdSupport;
                // Each override-capable object gets its layer resolved from the fetched custom
                // fields and the layer manager.
                if (obj != null)
                    obj.OverrideLayerId = mapObject.FindOverrideLayerId(m_proxy, this.LayerManager, customFields);
            }
        }
    }
}
