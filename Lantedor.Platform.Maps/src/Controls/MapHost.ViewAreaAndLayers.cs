/*
 * Keeps the map view geometry, layers, selection and tile bubbles in step with the map engine and
 * workspace for the MapHost control. Rectangles move between geographic coordinates, screen pixels
 * and the engine's logical space, in which the map spans (0,0) to (1,1). ApplyPreviousView uses
 * IsViewAreaValid and LogicalToCoordinate to restore a saved view. Selection removal, view
 * detaching and bubble refresh all share m_currentlySelected, m_currentlyMonitoring, m_mapObjects
 * and m_bubbleManager. Layers from builder components are cached in m_layers by builder UniqueId,
 * so later calls reuse them instead of building them again.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Device.Location;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Common.Core.CustomFields;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Extensions;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Synergis.Common.Interfaces.Components;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Alarm = Lantedor.Platform.Maps.Items.Alarm;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;
using IMapLayer = Lantedor.Mapping.Interface.Layers.IMapLayer;

namespace Lantedor.Platform.Maps.Controls
{
    public partial class MapHost : UserControl, IMapHost
    {
        #region Methods

        #region Private Methods
        /// <summary>
        /// Sets OverrideLayerId on each view that supports it, from custom fields of type
        /// "CustomMapLayer". Those fields are fetched in one batch for the entities behind those
        /// views. With no proxy, or when no entity has such a field, it returns early and existing
        /// OverrideLayerId values stay unchanged.
        /// </summary>
        private void UpdateMapObjectViewOverrideLayerIds(IEnumerable<IMapObjectView> views)
        {
            if (m_proxy == null)
                return;
            //1 retrieve the CF for the associated entities

            IEnumerable<Guid> entityIds = views.OfType<IIdentityItem>().Where(view => view is IOverrideLayerIdSupport).Select(view => view.EntityId);
            string cfType = "CustomMapLayer";
            var customFields = CustomFieldHelper.GetCustomFieldsForEntities(m_proxy, entityIds, cfType);
            if (customFields.Any() == false)
                return;

            // now let's set the real layerId
            foreach (var view in views)
            {
                // Views without IOverrideLayerIdSupport are skipped. For the others,
                // FindOverrideLayerId resolves the id against LayerManager using the batch fetched
                // above.
                IOverrideLayerIdSupport supportOverride = view as IOverrideLayerIdSupport;
                if (supportOverride != null)
                    supportOverride.OverrideLayerId = view.FindOverrideLayerId(m_proxy, LayerManager, customFields);
            }
        }

        /// <summary>
        /// Builds a rectangle from center using the span of viewArea. Math.Abs makes the corner
        /// order irrelevant: corners at longitude -74 and -73 and latitude 46 and 45 give a width
        /// of 1 and a height of 1.
        /// </summary>
        private LatLngRectangle GetRectCenteredOnCoords(Coordinate center, LatLngRectangle viewArea)
        {
            var topLeft = viewArea.TopLeft;
            var bottomRight = viewArea.BottomRight;
            var width = Math.Abs(topLeft.Longitude - bottomRight.Longitude);
            var height = Math.Abs(topLeft.Latitude - bottomRight.Latitude);
            return new LatLngRectangle(center, width, height);
        }

        /// <summary>
        /// Can be used to adjust the center in order to put the items in the right location
        /// </summary>
        private void AdjustCenterOffset()
        {
            // When the active page is not an IMapPage, centerOffset is null and the center is left
            // as is.
            var mapPage = m_workspace.ActiveMonitor.ActivePage as IMapPage;
            var centerOffset = mapPage?.CenterOffset;
            // Only a non-zero offset moves the map. The offset is in pixels: the center is
            // projected to pixels, shifted and projected back. For example, a center at pixel
            // (400,300) with offset (50,-20) becomes the coordinate under pixel (450,280).
            if (centerOffset != null && (Math.Abs(centerOffset.Value.X) > 0 || Math.Abs(centerOffset.Value.Y) > 0))
            {
                var centerCoords = m_geographicMapCanvas?.CenterPoint;
                if (centerCoords != null)
                {
                    var centerLocationInPixels = MapEngine.CoordinateToPixel(centerCoords.Value);
                    // A center that cannot be projected to a pixel leaves CenterPoint unchanged.
                    if (centerLocationInPixels != null)
                    {
                        m_geographicMapCanvas.CenterPoint = MapEngine.PixelToCoordinate(new Point(centerLocationInPixels.Value.X + centerOffset.Value.X,
                            centerLocationInPixels.Value.Y + centerOffset.Value.Y));
                    }
                }
            }
        }

        /// <summary>
        /// Computes VisibleViewArea, the part of ViewArea not covered by the canvas ControlsMargin.
        /// With no canvas, an unloaded map or all margins at zero, the result is ViewArea itself.
        /// </summary>
        private void CalculateVisibleViewArea()
        {
            var visibleViewArea = ViewArea;
            if (m_geographicMapCanvas != null &&
                MapEngine?.IsMapLoaded == true)
            {
                var controlsMargin = m_geographicMapCanvas.ControlsMargin;
                if (controlsMargin.Left > 0 || controlsMargin.Top > 0 || controlsMargin.Bottom > 0 || controlsMargin.Right > 0)
                {
                    var topLeftCoordinate = MapEngine.PixelToCoordinate(new Point(controlsMargin.Left, controlsMargin.Top));
                    // The inner pixel rectangle is inset by the margins. For example, an 800x600
                    // control with Left 100 and the other margins 0 maps pixels (100,0) to
                    // (800,600).
                    var bottomRightCoordinate = MapEngine.PixelToCoordinate(new Point(ActualWidth - controlsMargin.Right, ActualHeight - controlsMargin.Bottom));

                    // Clamp to map view area.
                    //TopLeft/BottomRight of a view are flipped. Note that code is making the opposite as usual here.
                    if (topLeftCoordinate.Longitude >= Center.Longitude)
                        topLeftCoordinate.Longitude = ViewArea.TopLeft.Longitude;
                    // Each corner component is checked against Center on its own. A component that
                    // lands on or past the center is replaced by the matching ViewArea component,
                    // so the result can mix converted and original values.
                    if (topLeftCoordinate.Latitude <= Center.Latitude)
                        topLeftCoordinate.Latitude = ViewArea.TopLeft.Latitude;

                    if (bottomRightCoordinate.Longitude <= Center.Longitude)
                        bottomRightCoordinate.Longitude = ViewArea.BottomRight.Longitude;
                    if (bottomRightCoordinate.Latitude >= Center.Latitude)
                        bottomRightCoordinate.Latitude = ViewArea.BottomRight.Latitude;

                    visibleViewArea = new LatLngRectangle(topLeftCoordinate, bottomRightCoordinate);
                }
            }
            // Assigned on every call, so VisibleViewArea is reset to ViewArea once the margins
            // return to zero.
            VisibleViewArea = visibleViewArea;
        }

        /// <summary>
        /// Converts each corner from coordinate to pixel to logical. If either corner cannot be
        /// projected, it returns null. Logical Y goes in the latitude slot and X in the longitude
        /// slot, which matches how LogicalToCoordinate reads them back.
        /// </summary>
        private LatLngRectangle? CoordinateToLogical(LatLngRectangle viewArea)
        {
            //top left
            var topLeftPixel = MapEngine.CoordinateToPixel(viewArea.TopLeft);

            //bottom right
            var bottomRightPixel = MapEngine.CoordinateToPixel(viewArea.BottomRight);
            if (topLeftPixel.HasValue && bottomRightPixel.HasValue)
            {
                var topLeftLogical = MapEngine.PixelToLogical(topLeftPixel.Value);
                var bottomRightLogical = MapEngine.PixelToLogical(bottomRightPixel.Value);
                return new LatLngRectangle(topLeftLogical.Y, topLeftLogical.X, bottomRightLogical.Y, bottomRightLogical.X);
            }

            return null;
        }

        /// <summary>
        /// Deselects the given views, drops them from m_currentlySelected, detaches their bubbles
        /// and removes their m_currentlyMonitoring entries. It only writes a debug trace and
        /// returns for an empty or null list, a disposed host, no bubble manager, or missing
        /// collections.
        /// </summary>
        private void DetachViews(IList<IMapObjectView> views)
        {
            if (views == null || !views.Any())
            {
                m_logger.TraceDebug("Unable to detach views. The list of views to detach is null or empty.");
                return;
            }

            if (this.m_disposed || m_bubbleManager == null)
            {
                m_logger.TraceDebug("Unable to detach views. MapHost is disposed.");
                return;
            }

            if (m_currentlySelected == null || m_currentlyMonitoring == null)
            {
                m_logger.TraceDebug("Unable to detach views. MapHost has invalid list of currently monitor and selected entities.");
                return;
            }

            foreach (var view in views)
            {
                view.IsSelected = false;

                // Matches by UniqueId, so any selected entry carrying the same id is removed, not
                // only the same instance.
                m_currentlySelected.RemoveAll(x => x.UniqueId == view.UniqueId);
            }

            m_bubbleManager.Detach(views);
            // Loops over a copy so entries can be removed from m_currentlyMonitoring while
            // iterating.
            var localCurrentlyMonitoring = m_currentlyMonitoring.ToList();
            var viewIds = views.Select(v => v.UniqueId).ToList();

            foreach (var tile in localCurrentlyMonitoring)
            {
                if (viewIds.Contains(tile.Key))
                {
                    m_currentlyMonitoring.TryRemove(tile.Key, out var _);
                }
            }
        }

        /// <summary>
        /// Reverse of CoordinateToLogical: Longitude is read as logical X and Latitude as logical
        /// Y. Each corner goes logical to pixel to coordinate.
        /// </summary>
        private LatLngRectangle LogicalToCoordinate(LatLngRectangle viewArea)
        {
            var topLeftPixels = MapEngine.LogicalToPixel(new Point(viewArea.TopLeft.Longitude, viewArea.TopLeft.Latitude));
            var bottomRightPixel = MapEngine.LogicalToPixel(new Point(viewArea.BottomRight.Longitude, viewArea.BottomRight.Latitude));
            var topLeftCoordinate = MapEngine.PixelToCoordinate(topLeftPixels);
            var bottomRightCoordinate = MapEngine.PixelToCoordinate(bottomRightPixel);

            return new LatLngRectangle(topLeftCoordinate, bottomRightCoordinate);
        }


        #endregion

        #region Public methods

        /// <summary>
        /// Removes currently selected map items from links.
        /// </summary>
        /// <param name="items"></param>
        public void RemoveSelection(IList<IMapObject> items)
        {
            // Resolves each map object to its view by Guid and skips objects with no view. It
            // hides each found view's tile before passing the views to the view overload.
            List<IMapObjectView> viewItems = new List<IMapObjectView>();
            foreach (IMapObject item in items)
            {
                Guid guid = item.Guid;
                IMapObjectView view = GetView(guid);
                if (view != null)
                {
                    viewItems.Add(view);
                    this.HideTile(view, false);
                }
            }
            this.RemoveSelection(viewItems);
        }

        /// <summary>
        /// Removes currently selected map items from view.
        /// </summary>
        /// <param name="items"></param>
        public void RemoveSelection(IList<IMapObjectView> items)
        {
            // Only views actually in m_currentlySelected are deselected. SynchronizeSelection runs
            // in every case, but SelectionChanged fires only if at least one view was removed. For
            // example, passing two views of which one is selected removes one and raises the event
            // once.
            var selectionChanged = false;
            items.ForEach(item =>
            {
                if (m_currentlySelected.Contains(item))
                {
                    m_currentlySelected.Remove(item);
                    item.IsSelected = false;
                    selectionChanged = true;
                }
            });

            var newSelection = SynchronizeSelection();
            if (selectionChanged)
            {
                SelectionChanged?.Invoke(this, new GuidsEventArgs { SelectedGuids = newSelection });
            }
        }

        /// <summary>
        /// It is a callback that should be called when smart clicking occurs. A lot has been duplicated from the actual
        /// smart click handler (see ItemsSmartClickMouseActionHandler and SmartClickHandler). It is designed to
        /// be callable without the workspace or UI. The reason is that the async threads could call the method.
        /// </summary>
        /// <param name="location"></param>
        private List<Guid> TestNonUiDependeSmartClick(Coordinate location)
        {
            // Passes a copy of all map objects and the location to SmartClickHandler.OnSmartClick.
            // For each resulting pair it collects Item1's Link and lets Item1's view, if
            // smart-click capable, handle Item2. When the handler returns null, the list is empty.
            var mofs = new List<Guid>();
            // Perform the actual smart click and associate the selected result to the items from which they come from
            var items = new List<IMapObject>(m_mapObjects.Values);
            var intersectingFovs = Logic.SmartClick.SmartClickHandler.OnSmartClick(m_workspace.Proxy, items, location);
            if (intersectingFovs != null)
            {
                foreach (var pair in intersectingFovs)
                {
                    // An object with no Link adds Guid.Empty, so the list holds one entry per
                    // pair, duplicates included.
                    mofs.Add(pair.Item1.Link.GetValueOrDefault());
                    (GetView(pair.Item1.Guid) as ISmartClickCapable)?
                        .OnSmartClick(pair.Item2);
                }
            }

            return mofs;
        }

        /// <summary>
        /// Move the map view to the specified coordinates.
        /// </summary>
        /// <param name="location">Coordinates of the position to zoom to.</param>
        private void ZoomOnLocation(Coordinate location)
        {
            //Settings for center on point
            IBOMap map = GetMap(MapId);
            if (map != null)
            {
                // Maps with a provider id zoom to MaxZoom minus 10, others to MaxZoom; a MaxZoom
                // of 20 with a provider gives 10. Nothing changes when the map is not found.
                m_geographicMapCanvas.ZoomLevel = map.ProviderId != Guid.Empty ? map.MaxZoom - 10 : map.MaxZoom;
                Center = location;
            }
        }

        /// <summary>
        /// Runs only when the host is ready and both the canvas and the engine exist. Otherwise
        /// m_isMapEngineLoadedLoadMapObjectsPending keeps its value and the pending load is not
        /// cleared.
        /// </summary>
        private void LoadMapObjects()
        {
            if (m_isReady &&
                m_geographicMapCanvas != null &&
                MapEngine != null)
            {
                 // Views are repositioned with the engine's current panning state before the map
                 // objects are invalidated.
                 RepositionViews(MapEngine.IsPanning);
                InvalidateMapObjects(null);
                m_isMapEngineLoadedLoadMapObjectsPending = false;
            }
        }

        private void LoadMapObjectsOnViewChanged()
        {
            // Called when the view changes; it does exactly what LoadMapObjects does.
            LoadMapObjects();
        }

        /// <summary>
        /// Rebuilds the tile bubbles kept for this map after the views change. Each kept key is
        /// matched to a current view by Id. If no view matches, the key itself is reused, but only
        /// if its object is still in m_mapObjects and its moved location lies inside m_viewArea.
        /// Fresh tile content is built, the tile is displayed, the new bubble host takes over the
        /// old control's size, position and pin state, and the key is removed from PreviousBubbles.
        /// </summary>
        private void RefreshTileBubbles()
        {
            IList<IMapObjectView> viewsCollection = GetViews();
            // GetViews runs before this check. With no keeper or an empty keeper there is nothing
            // to refresh.
            if (m_bubbleManager?.BubbleKeeper == null || m_bubbleManager.BubbleKeeper.Count <= 0)
            {
                return;
            }

            var bubbles = m_bubbleManager.BubbleKeeper.ToList();
            foreach (var availableBubble in bubbles)
            {
                // Bubbles kept for another map are left untouched.
                if (availableBubble.MapId != m_mapId)
                {
                    continue;
                }

                var service = m_workspace.Services.Get<ITileContentBuilderService>();
                // Keys are copied because entries are removed from PreviousBubbles inside this
                // loop, which would break enumeration of the dictionary itself.
                var keptBubbles = availableBubble.PreviousBubbles.Keys.ToList();
                foreach (var key in keptBubbles)
                {
                    // When GetViews returned null, no key is processed and every entry stays in
                    // PreviousBubbles.
                    if (viewsCollection == null)
                    {
                        continue;
                    }
                    //To keep a bubble, we check if the entity associated to that bubble is the same. If different, we destroy the bubble like we did 
                    //before. If same, we replace the bubble with a new one. This way we can keep the bubble even if the entity has changed.
                    var currentEntity = viewsCollection.FirstOrDefault(x => x.Id == key.Id);
                    // Keys skipped by the two checks below stay in PreviousBubbles for a later
                    // refresh.
                    if (currentEntity == null)
                    {
                        var oldValue = availableBubble.PreviousBubbles[key];
                        if (!m_mapObjects.ContainsKey(key.Id))
                        {
                            continue;
                        }

                        if (!m_viewArea.Contains(oldValue.MovedCoordinateLocation.Latitude, oldValue.MovedCoordinateLocation.Longitude))
                        {
                            continue;
                        }

                        currentEntity = key;
                    }

                    ITileContentGroup tileContent;
                    // Alarm is tested only inside the ITileMapObjectView branch, so an Alarm key
                    // gets alarm content only if it also implements that interface. It always
                    // passes -1 as the alarm instance id.
                    if (key is ITileMapObjectView view)
                    {
                        if (key is Alarm alarm)
                        {
                            tileContent = AlarmSupportHelper.GetTileAlarmContent(m_workspace, alarm.EntityId, -1);
                        }
                        else
                        {
                            tileContent = view.RetrieveContent();
                        }
                    }
                    else if (key is ShapeItem shapeItem)
                    {
                        // Shapes linked to an alarm show that alarm instance; other shapes get
                        // content from ITileContentBuilderService.
                        if (shapeItem.IsAssociatedToAnAlarm)
                        {
                            tileContent = AlarmSupportHelper.GetTileAlarmContent(m_workspace, shapeItem.EntityId, shapeItem.CurrentlyAssociatedAlarmInstanceId);
                        }
                        else
                        {
                            tileContent = service.Build(shapeItem.EntityId);
                        }
                    }
                    else
                    {
                        // Other view kinds get no content and their entries stay in
                        // PreviousBubbles.
                        continue;
                    }

                    //Update the bubble
                    DisplayTile(currentEntity, tileContent, true);

                    // Read before the Remove at the end of the loop, which discards the entry.
                    var previousBubbleControl = availableBubble.PreviousBubbles[key];

                    // When no host exists for currentEntity, the rebuild is skipped but the key is
                    // still removed.
                    m_bubbleManager.TileBubbles.TryGetValue(currentEntity, out var tileBubbleHost);

                    if (tileBubbleHost != null)
                    {
                        RebuildBubble(tileBubbleHost, currentEntity, tileContent, previousBubbleControl);
                    }

                    availableBubble.PreviousBubbles.Remove(key);
                }
            }
        }

        /// <summary>
        /// Attaches the view and its new content to the host, then copies the previous control's
        /// geometry and state onto it. The tile is the old control size minus an 8 pixel border,
        /// floored at 0: a 208x158 control gives a 200x150 tile and a 5x5 control gives 0x0. The
        /// view is then selected and the entity's map item ellipse is hidden.
        /// </summary>
        private void RebuildBubble(TileBubbleHost availableBubble, IMapObjectView currentView, ITileContentGroup tileContent, MapBubbleControl previousBubbleControl)
        {
            availableBubble.TileBox.AssociateView(currentView);
            availableBubble.Attach(currentView, this, tileContent);

            var borderSize = 8;
            availableBubble.TileBox.Tile.Height = Math.Max(previousBubbleControl.ActualHeight - borderSize, 0);
            availableBubble.TileBox.Tile.Width = Math.Max(previousBubbleControl.ActualWidth - borderSize, 0);

            // IsMoved is set before the offsets so the bubble keeps the position it was moved to
            // instead of its default placement.
            availableBubble.Bubble.IsMoved = true;
            availableBubble.Bubble.MovedOffset = previousBubbleControl.MovedPixelLocation;
            availableBubble.Bubble.MovedCoordinateLocation = previousBubbleControl.MovedCoordinateLocation;
            // TileBox.IsPinned and the bubble both keep the previous bubble's pinned state.
            availableBubble.TileBox.IsPinned = previousBubbleControl.IsPinned;
            availableBubble.Bubble.IsPinned = previousBubbleControl.IsPinned;

            SelectItem(currentView, true);
            m_bubbleManager.HideEntityMapItemEllipse(availableBubble.TileBox);
        }

        /// <summary>
        /// Set the offset for the'ControlsMargin'properties.
        /// Generally used when another control is overlapping the map
        /// </summary>
        ///<param name="offset">offset to apply</param>
        public void SetControlsOffset(Thickness offset)
        {
            // Only a locked map changes the offset. Each non-NaN side of offset becomes the locked
            // grid's margin, and NaN sides stay 0. The top offset sent to the canvas is then
            // raised by the grid's height: Top 40 with a 30 pixel grid sends 70. An unlocked map
            // passes the offset through unchanged. Thickness is a struct, so the caller's value is
            // not changed.
            if (m_isMapLocked)
            {
                var finalMargin = new Thickness(0);
                if (!double.IsNaN(offset.Right))
                    finalMargin.Right += offset.Right;
                if (!double.IsNaN(offset.Left))
                    finalMargin.Left += offset.Left;
                if (!double.IsNaN(offset.Top))
                    finalMargin.Top += offset.Top;
                if (!double.IsNaN(offset.Bottom))
                    finalMargin.Bottom += offset.Bottom;

                m_grdLocked.Margin = finalMargin;
                // Uses ActualHeight, the grid's height from the last layout pass.
                offset.Top += m_grdLocked.ActualHeight;
            }

            m_geographicMapCanvas.SetControlsOffset(offset);
        }

        /// <summary>
        /// Add the layers to the layer manager.
        /// </summary>
        private void AddLayers()
        {
            // Creates a layer from each descriptor of IMapService, initializes it with MapEngine
            // and adds it. Descriptors returning null are skipped, and nothing happens without the
            // service.
            var layerManager = m_geographicMapCanvas.LayersManager;

            var mapService = m_workspace.Services.Get<IMapService>();
            if (mapService != null)
            {
                foreach (ILayerDescriptor useLayer in mapService.GetLayers())
                {
                    var layer = useLayer.CreateLayer();
                    if (layer != null)
                    {
                        layer.Initialize(MapEngine);
                        layerManager.AddLayer(layer);
                    }
                }
            }
        }

        /// <summary>
        /// Add the layers to the layer manager.
        /// </summary>
        private void AddLayers(IMapEngine mapEngine)
        {
            // Builds a MapContext for the current map, with the provider id taken from mapEngine,
            // and runs each builder in priority order. A supported builder creates its layers
            // once, caches them in m_layers, then on later calls re-adds any that left the manager
            // and updates them all. An unsupported builder's cached layers are removed from the
            // manager but stay cached, so they return if it becomes supported again.
            var layerManager = m_geographicMapCanvas.LayersManager;
            var bomap = GetMap(m_mapId);
            //Make sure we have a valid map object.
            if (bomap != null)
            {
                //Get the provider key
                var providerID = MappingHelper.GetMappingIdentifier(mapEngine);

                //we need map context
                var mapContext = new MapContext(bomap.EntityGuid, false, providerID);

                var layerDrawers = new List<IMapLayerBuilder>(this.m_workspace.Components.Get<IMapLayerBuilder>(Components.MapLayerBuilder));

                // Lower Priority runs first. List.Sort is not stable, so builders with equal
                // priority have no set order.
                layerDrawers.Sort((first, second) => first.Priority.CompareTo(second.Priority));

                foreach (IMapLayerBuilder layerDrawer in layerDrawers)
                {
                    Guid componentId = layerDrawer.UniqueId;
                    if (layerDrawer.IsSupported(mapContext))
                    {
                        IList<IMapLayer> layers;
                        if (m_layers.TryGetValue(componentId, out layers) == false)
                        {
                            layers = layerDrawer.CreateLayers(mapContext);
                            if (layers != null)
                            {
                                // A builder that returns null is not cached and is asked again on
                                // the next call.
                                m_layers.TryAdd(componentId, layers);
                                foreach (var layer in layers)
                                {
                                    layer.Initialize(mapEngine);
                                    layerManager.AddLayer(layer);
                                    // New layers get their index from their own Priority. Layers
                                    // re-added from the cache below keep whatever index AddLayer
                                    // gives them.
                                    layerManager.SetLayerIndex(layer.Id, layer.Priority);
                                }
                            }
                        }
                        else
                        {
                            foreach (var layer in layers)
                            {
                                if (layerManager.ContainsLayer(layer.Id) == false)
                                {
                                    layer.Initialize(mapEngine);
                                    layerManager.AddLayer(layer);
                                }
                                layer.Update(mapContext);
                            }
                        }
                    }
                    else
                    {
                        IList<IMapLayer> layers;
                        if (m_layers.TryGetValue(componentId, out layers))
                        {
                            foreach (var layer in layers)
                            {
                                // Removal leaves the m_layers entry in place.
                                layerManager.RemoveLayer(layer.Id);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add a (IIdentityItem) map object to the current map objects list
        /// </summary>
        /// <param name="mapObjects">list of MapObject to add</param>
        private void AddMapObjectsToList(IList<IMapObject> mapObjects)
        {
            // Adds only objects whose Guid is not yet present, so a repeated Guid, even within the
            // same list, is added once. MapObjectsChanged fires once with just the new objects and
            // not at all when none were added.
            List<IMapObject> addedItems = new List<IMapObject>();
            foreach (IMapObject item in mapObjects)
            {
                if (!m_mapObjects.ContainsKey(item.Guid))
                {
                    m_mapObjects.TryAdd(item.Guid, item);
                    addedItems.Add(item);
                }
            }

            if (addedItems.Count > 0)
                MapObjectsChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, addedItems));
        }

        private void ApplyPreviousView(IBOMap map)
        {
            // Clears the deferred flag first so it is only set again by the check below. With no
            // previous view, nothing is restored.
            m_applyPreviousViewOnLoaded = false;
            if (m_previousView == null)
            {
                return;
            }

            var viewAreaTemp = IsViewAreaValid(m_previousView.Center, map);

            // Support old map and tile map data
            // in case Esri that we need to convert on map load
            if (!viewAreaTemp && MapEngine.IsMapLoaded == false && MapEngine is IEsriEngine)
            {
                // An Esri map that is not loaded cannot yet validate the center, so the restore is
                // retried once the map has loaded.
                m_applyPreviousViewOnLoaded = true;
            }

            if (viewAreaTemp)
            {
                var recenter = true;
                var previousViewArea = m_previousView.ViewArea;
                // On a map that is not geolocalized and has a view area saved in logical space,
                // the area is converted to coordinates before use. The saved center and scale
                // factor are kept as they are.
                if (!map.GeoLocalized && previousViewArea.TopLeft.IsLogical() && previousViewArea.BottomRight.IsLogical())
                {
                    var latLongViewArea = LogicalToCoordinate(previousViewArea);
                    ApplyDefaultView(
                        new MapViewXml(m_previousView.Center, m_previousView.ScaleFactor, latLongViewArea),
                        recenter);
                }
                else
                {
                    ApplyDefaultView(m_previousView, recenter);
                }
            }
        }

        /// <summary>
        /// Returns false for a default coordinate or a null map. On a georeferenced map, the
        /// center's pixel must lie between the pixels of logical (0,0) and (1,1), bounds included.
        /// For an Esri engine, the center must lie inside the engine's current view area, and an
        /// unloaded Esri map gives false. Any other case returns true.
        /// </summary>
        private bool IsViewAreaValid(Coordinate center, IBOMap map)
        {
            if (center == (Coordinate)default(GeoCoordinate) || map == null)
            {
                return false;
            }

            bool retValue = true;
            //always display the map form the previous view (even if not in the new map view area
            //in case of tile map 
            //in case of logical map
            if (map != null && map.GeoReference?.IsValid == true && MapEngine != null)
            {
                var centerPixels = MapEngine.CoordinateToPixel(center);
                if (centerPixels != null)
                {
                    var point = centerPixels.Value;
                    var topLeft = MapEngine.LogicalToPixel(new Point(0, 0));
                    var bottomRight = MapEngine.LogicalToPixel(new Point(1, 1));

                    // Each flag is true when the point is on the inner side of that edge. For
                    // example, with corners at pixels (0,0) and (1000,800), a center at (500,900)
                    // fails the bottom check and the result is false.
                    var outAtTop = point.Y >= topLeft.Y;
                    var outAtBottom = point.Y <= bottomRight.Y;
                    var outAtLeft = point.X >= topLeft.X;
                    var outAtRight = point.X <= bottomRight.X;

                    retValue = outAtTop && outAtBottom && outAtLeft && outAtRight;
                }
                else
                {
                    // A center that cannot be projected to a pixel counts as invalid.
                    retValue = false;
                }
            }

            //always display the map form the previous view (even if not in the new map view area
            //in case of ESRI map
            else if (MapEngine is IEsriEngine)
            {
                if (MapEngine.IsMapLoaded)
                {
                    var viewArea = MapEngine.GetViewArea(false);
                    // Latitude must lie between the bottom-right and top-left latitudes, and
                    // longitude between the top-left and bottom-right longitudes, bounds included.
                    var outAtTop = center.Latitude <= viewArea.TopLeft.Latitude;
                    var outAtBottom = center.Latitude >= viewArea.BottomRight.Latitude;
                    var outAtLeft = center.Longitude >= viewArea.TopLeft.Longitude;
                    var outAtRight = center.Longitude <= viewArea.BottomRight.Longitude;

                    retValue = outAtTop && outAtBottom && outAtLeft && outAtRight;
                }
                else
                {
                    retValue = false;
                }
            }
            return retValue;
        }

        #endregion

        #endregion

    }
}
