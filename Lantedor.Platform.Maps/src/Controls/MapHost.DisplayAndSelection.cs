using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using System.Windows.Threading;
using Lantedor.Diagnostics.Logging;

using Lantedor.Extensions;
using Lantedor.Geometry;

using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Interfaces;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.Layers;
using Lantedor.Platform.Maps.Logic.SmartClick;
using Lantedor.Platform.Maps.Monitoring;

using Lantedor.Platform.Interfaces.Maps;

using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Workspace;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Class that handles operations about the map.
    /// </summary>
    public partial class MapHost : UserControl, IMapHost, IMapOverlaySupport
    {
        void OnNavigationMapSelected(object sender, MapEventArgs e)
        {
            var isSelectable = false;
            var mapId = e.MapId;
            var clickedItem = m_proxy.EntityManager.GetEntity<IBOSupportMaps>(mapId);
            if (clickedItem != null)
            {
                // An entity with its own map can be selected directly. Otherwise it is selectable
                // only if at least one hierarchical child has a map.
                if (clickedItem.Map != Guid.Empty) // Map on a device
                {
                    isSelectable = true;
                }
                else
                {
                    var hierarchicalChildren = clickedItem.HierarchicalChildren;
                    // Prefetching the children first lets the per-child GetEntity calls below be
                    // served in bulk. The loop stops at the first child that has a map.
                    PrefetchHelper.PrefetchEntitiesStandard(m_proxy, hierarchicalChildren);
                    foreach (var child in hierarchicalChildren)
                    {
                        var entity = m_proxy.EntityManager.GetEntity<IBOSupportMaps>(child);
                        if (entity != null && entity.Map != Guid.Empty) // Device having a map
                        {
                            isSelectable = true;
                            break;
                        }
                    }
                }
            }

            if (isSelectable)
            {
                // The browser popup closes only when a map will actually be selected. Clicking an
                // entry with no reachable map leaves it open.
                m_browserPopup.IsOpen = false;
                SelectMap(e.MapId);
            }
        }

        #region Public methods

        /// <summary>
        /// This method adds an element in the top map overlays, which is shown on the canvas.
        /// </summary>
        /// <param name="element">The element to add in the top map overlays.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "If a real map is given, we dont want this to crash the Business SDK, we leave MobileID handle this.")]
        public void AddTopOverlay(UIElement element)
        {
            if (element == null || m_geographicMapCanvas == null)
            {
                m_logger?.TraceDebug("Cannot add overlay element. Host or element is null.");
                return;
            }

            // Adding an element that is already in the overlays is ignored, so it is never
            // duplicated.
            if (m_geographicMapCanvas.ExtraTopMapOverlayControls.Contains(element))
            {
                m_logger?.TraceDebug("Cannot add overlay element, it is already in the top overlays.");
                return;
            }

            m_geographicMapCanvas.ExtraTopMapOverlayControls.Add(element);
        }

        /// <summary>
        /// This method remove an element from the top map overlays, which is shown on the canvas.
        /// </summary>
        /// <param name="element">The element to remove from the top map overlays.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "If a real map is given, we dont want this to crash the Business SDK, we leave MobileID handle this.")]
        public void RemoveTopOverlay(UIElement element)
        {
            if (element == null || m_geographicMapCanvas == null)
            {
                m_logger?.TraceDebug("Cannot remove overlay element. Host or element is null.");
                return;
            }

            // Removing an element that is not in the overlays is ignored and only logged.
            if (!m_geographicMapCanvas.ExtraTopMapOverlayControls.Contains(element))
            {
                m_logger?.TraceDebug("Cannot remove overlay element, it is not in the top overlays.");
                return;
            }

            m_geographicMapCanvas.ExtraTopMapOverlayControls.Remove(element);
        }

        /// <summary>
        /// Initializes the control with the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "If a real map is given, we dont want this to crash the Business SDK, we leave MobileID handle this.")]
        public void Initialize(IWorkspace workspace)
        {
            if (m_disposed)
            {
                return;
            }

            // The cast throws InvalidCastException if the workspace is not the Epsilon workspace
            // type. m_proxy and every later step depend on it.
            m_workspace = (Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace)workspace;
            m_proxy = m_workspace.Proxy;

            // The proxy is subscribed before anything else so the converters and services set up
            // below can already use it.
            SubscribeProxy();

            InitializeWorkspaceConverter("MapIdOrAreaIdToImageConverter");
            InitializeWorkspaceConverter("MapIdOrAreaIdToNameConverter");

            m_isStandardLicense = Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager.Instance
                .IsAvailable(new[] { "39889E92-6622-44E2-B08D-3D7C3FC50D03" });

            // A map service supplied by the parent before Initialize is kept. The workspace
            // service is used only when none was supplied.
            if (m_mapService == null)
                //If a map service is provided from the Parent we will use it.
                m_mapService = m_workspace.Services.Get<IMapService>();

            m_timer = new DispatcherTimer();
            m_timer.Tick += OnTimerTick;
            m_timer.Interval = TimeSpan.FromMilliseconds(50);

            m_mapObjectBuilderService = m_workspace.Services.Get<IMapObjectBuilderService>();
            if (m_mapObjectBuilderService != null)
            {
                m_mapObjectBuilderService.Invalidated += OnMapObjectBuilderServiceInvalidated;
            }

            m_geographicMapCanvas.Initialize(m_workspace);

            SubscribeMapControl();
            var tempMapEngine = m_geographicMapCanvas.MapEngine;
            // The host counts as ready only when the canvas produced a map engine during its own
            // Initialize. That is why the canvas is initialized before this check.
            m_isReady = tempMapEngine != null;

            m_bubbleManager = new BubbleManager();
            m_bubbleManager.Initialize(m_workspace);
            SubscribeBubbleManager();

            if (AllowMapSelection)
            {
                EnsureNavigationMenuIsCreated();
            }
            // The pattern match yields false when the workspace, active monitor or active page is
            // null.
            IsDashboardMap = m_workspace?.ActiveMonitor?.ActivePage is Sentinel.Common.Interfaces.Dashboard.IDashboardPage;
            m_mapMonitoring = new MapMonitoring();
            m_mapMonitoring.Initialize(m_workspace);
            StartMonitoring();

            m_floorControl.Initialize(m_workspace, Monitoring, false);
            m_floorControl.ChangeFloorRequested += OnFloorControlChangeFloorRequested;
            // Ties the floor control's Visibility to IsNavigationControlVisible on this control.
            // True maps to Visible and false to Collapsed.
            Binding binding = new Binding()
            {
                Source = this,
                Path = new PropertyPath(IsNavigationControlVisibleProperty.Name),
                Converter = new BooleanToVisibilityConverter()
            };
            m_floorControl.SetBinding(VisibilityProperty, binding);


            m_diagnostic.Initialize(m_workspace);

            // Depends on m_mapService being set above. A null service here throws
            // NullReferenceException.
            m_mapService.FovMonitoring.Initialize(m_workspace);

            // Layers are added before the layer manager is subscribed, so subscribers are not
            // notified about the initial layers.
            AddLayers();

            SubscribeLayersManager();
        }

        void OnFloorControlChangeFloorRequested(object sender, Guid guid)
        {
            // ParentMapId and FloorChanged are updated only when the floor area changes, when
            // there is no parent yet, or when the requested id is already the current map. MapId
            // is assigned in every case.
            if (MapId == guid || ParentMapId == Guid.Empty || ParentMapId != m_floorControl.CurrentFloorsArea)
            {
                ParentMapId = m_floorControl.CurrentFloorsArea;
                FloorChanged?.Invoke(this, guid);
            }

            MapId = guid;
        }

        /// <summary>
        /// Applies the specified view.
        /// </summary>
        /// <param name="defaultView">The default view.</param>
        /// <param name="isPreviousView"></param>
        public void ApplyDefaultView(MapViewXml defaultView, bool isPreviousView = false)
        {
            m_geographicMapCanvas?.ApplyDefaultView(defaultView, isPreviousView);
        }

        public void InvalidateFieldsOfView(List<IMapObjectView> shapesFilter = null)
        {
            // A null filter stays null. OfType keeps only the ShapeItem views; a filter with none
            // gives an empty list, not null.
            var filter = shapesFilter?.OfType<ShapeItem>().ToList();
            InvalidateFieldOfViews(filter);
        }

        public void DisplayEntity(Guid entityId)
        {
            DisplayEntities(new List<Guid> { entityId });
        }

        public void DisplayEntity(Guid entityId, int monitorId)
        {
            var monitorFound = false;

            foreach (var monitor in m_workspace.Monitors)
            {
                if (monitor.LogicalId == monitorId)
                {
                    // A local monitor counts only when it is active or its window is visible. A
                    // hidden, inactive monitor falls back to the default display below.
                    monitorFound = monitor.IsActive || monitor.Window.Visibility == Visibility.Visible;
                    break;
                }
            }

            // Monitor id 0, or a monitor that is not found or not usable, sends the entity to the
            // default display with no monitor id.
            if (monitorId == 0 || !monitorFound)
            {
                DisplayEntity(entityId);
            }
            else
            {
                DisplayEntities(new List<Guid> { entityId }, monitorId);
            }
        }

        public void DisplayEntities(IList<Guid> entities, bool displayInNewTask = false)
        {
            if (entities == null || entities.Count == 0)
            {
                return;
            }

            try
            {
                // The same begin/end pairing as PerformDrag applies. The finally block runs
                // OnEndDrag even when OnBeginDrag vetoes the display and the method returns early.
                if (OnBeginDrag())
                {
                    return;
                }

                DisplayEntities(entities, true, null, displayInNewTask);
            }
            finally
            {
                OnEndDrag();
            }
        }

        public void DisplayEntities(IList<Guid> entities, int monitorId, bool displayInNewTask = false, bool allowRemoteMonitor = false)
        {
            if (entities == null || entities.Count == 0)
            {
                return;
            }

            if (m_workspace == null)
            {
                return;
            }

            try
            {
                if (OnBeginDrag())
                {
                    return;
                }

                // A monitor id that is not among this workspace's local monitors is looked up as a
                // monitor entity. The display is then sent through the action service, not shown
                // locally.
                if (allowRemoteMonitor)
                {
                    if (!m_workspace.Monitors.Select((m) => m.LogicalId).Contains(monitorId))
                    {
                        var monitorEntity = m_proxy?.EntityManager.GetEntity<IBOMonitor>(monitorId, EntityType.Monitor, true);

                        if (monitorEntity != null)
                        {
                            var displayAction = ActionHelper.CreateActionDisplayEntity(m_proxy, monitorEntity.EntityGuid.ObjectToList(), entities);
                            var service = m_workspace.Services.Get<Sentinel.Common.Interfaces.Services.IActionService>();
                            // A null service or a refused action makes this false, so the display
                            // is dropped silently.
                            if (service?.CanExecute(displayAction) == true)
                            {
                                service.LaunchAction(displayAction);
                            }
                        }
                        else
                        {
                            m_logger.TraceInformation($"Failed to display entity because remote monitor {monitorId} was not found.");
                        }

                        // Always returns after the remote attempt, whether or not the action was
                        // launched. A remote monitor id is never passed on to the local
                        // DisplayEntities overload.
                        return;
                    }
                }

                DisplayEntities(entities, true, monitorId, displayInNewTask);
            }
            finally
            {
                OnEndDrag();
            }
        }

        public void DrawToImage(DrawingContext dc, Size size)
        {
            var mapVisualSize = new Size(ActualWidth, ActualHeight);
            // The brush renders this control stretched to the requested size. The draw is skipped
            // only when the control's own size is Size.Empty.
            if (mapVisualSize.IsEmpty == false)
            {
                var brush = new VisualBrush(this);
                dc.DrawRectangle(brush, null, new Rect(new Point(), size));
            }
        }

        /// <summary>
        /// The latitude argument is not used; the scale is always taken at the current Center. A
        /// missing engine gives NaN, not an exception.
        /// </summary>
        public double GetScaleFactor(double latitude)
        {
            return MapEngine?.GetScale(Center.Latitude) ?? Double.NaN;
        }

        public bool IsMouseOverNotification(IMapObjectView view)
        {
            return m_bubbleManager.IsMouseOverNotificationBubble(view);
        }

        public void LoadDefaultSystemMap()
        {
            var defaultMapId = MapsHelper.GetDefaultSystemMap(m_proxy);

            // Guid.Empty means no default system map, and the current map is kept.
            if (defaultMapId != Guid.Empty)
            {
                MapId = defaultMapId;
            }
        }

        public void LoadDefaultUserMap()
        {
            var currentUser = m_proxy.EntityManager.CurrentUser;

            if (currentUser == null)
            {
                return;
            }

            // A user's default map id may name an area. In that case the area's map is used,
            // otherwise the id itself is treated as a map id.
            var areaDevice = m_proxy.EntityManager.GetEntity<IBOArea>(currentUser.DefaultMapId);
            var map = m_proxy.EntityManager.GetEntity<IBOMap>(areaDevice?.Map ?? currentUser.DefaultMapId);
            if (map != null)
            {
                MapId = map.EntityGuid;
            }
        }

        /// <summary>
        /// Synchronize the fields of view
        /// </summary>
        /// <param name="shapesFilter"></param>
        public void InvalidateFieldOfViews(List<ShapeItem> shapesFilter = null)
        {
            var fovLayer = LayerManager?.GetLayer(DefaultMapLayers.FovId) as IFieldOfViewLayer;
            fovLayer?.InvalidateFieldOfViews(shapesFilter);
        }

        public DragDropEffects PerformDrag(DependencyObject dragSource, object data, DragDropEffects allowedEffects)
        {
            // Rejects a new drag that starts within 300 ms of the previous one. DateTime.MinValue
            // means no drag has happened yet, so the first drag always gets through. The timestamp
            // is taken before the try block, so a drag that is refused or throws still starts the
            // 300 ms window.
            if (m_lastDrag != DateTime.MinValue && DateTime.Now - m_lastDrag < TimeSpan.FromMilliseconds(300))
            {
                return DragDropEffects.None;
            }
            m_lastDrag = DateTime.Now;
            try
            {

                m_logger.TraceInformation($"Dragging {(data as DataObject)?.GetData(typeof(System.Guid))}");

                // When OnBeginDrag returns true the drag is abandoned, but the finally block still
                // calls OnEndDrag. Begin and end are therefore always paired, even on the early
                // return.
                if (OnBeginDrag())
                {
                    return DragDropEffects.None;
                }

                // DoDragDrop blocks until the drop finishes. OnEndDrag runs only after the drop
                // has completed or failed.
                return DragDrop.DoDragDrop(dragSource, data, allowedEffects);

            }
            catch (Exception ex)
            {
                m_logger.TraceError(ex, "Failed during drag'n'drop operation");
            }
            finally
            {
                OnEndDrag();
            }

            // Reached only after an exception has been logged. A failed drag reports no effect
            // instead of throwing to the caller.
            return DragDropEffects.None;
        }

        /// <summary>
        /// Hides the events.
        /// </summary>
        /// <param name="view">The view.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "If a real map is given, we dont want this to crash the Business SDK, we leave MobileID handle this.")]
        public void HideEvents(IMapObjectView view)
        {
            if (view != null)
            {
                var linkView = view as ILinksItem;

                // An alarm notification stays visible even when events are hidden. Other
                // notifications stay visible while the item's links box is open.
                if (HasNotification(view) && !HasAlarmNotification(view))
                {
                    if (linkView == null || !linkView.IsLinksBoxOpen)
                    {
                        HideNotification(view);
                    }
                }

                // Duplicates are detected by UniqueId, so a second view object with the same id is
                // not added twice.
                if (m_hiddenEventsItems.All(i => i.UniqueId != view.UniqueId))
                {
                    m_hiddenEventsItems.Add(view);
                }
            }
        }

        /// <summary>
        /// Shows the events.
        /// </summary>
        /// <param name="view">The view.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "If a real map is given, we dont want this to crash the Business SDK, we leave MobileID handle this.")]
        public void ShowEvents(IMapObjectView view)
        {
            if (view != null)
            {
                if (m_hiddenEventsItems.Any(i => i.UniqueId == view.UniqueId))
                {
                    // The stored entry is matched by UniqueId, so it is removed even when it is a
                    // different instance from the given view.
                    m_hiddenEventsItems.Remove(m_hiddenEventsItems.First(i => i.UniqueId == view.UniqueId));
                }

                // Bubbles are refreshed even when the view was not hidden.
                RefreshBubblesAndAlarms();
            }
        }

        /// <summary>
        /// Determines whether the events are hidden.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <returns>
        ///   <c>true</c> if the events are hidden; otherwise, <c>false</c>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "If a real map is given, we dont want this to crash the Business SDK, we leave MobileID handle this.")]
        public bool AreEventsHidden(IMapObjectView view)
        {
            return view != null && m_hiddenEventsItems.Any(i => i.UniqueId == view.UniqueId);
        }

        /// <summary>
        /// Retrieves the map object represented by the guid
        /// </summary>
        /// <returns></returns>
        public IBOMap GetMap()
        {
            return GetMap(m_mapId);
        }

        /// <summary>
        /// Gets a Map with a specific apg or map guid.
        /// </summary>
        /// <param name="apgOrMapId">System.Guid</param>
        /// <returns></returns>
        internal IBOMap GetMap(Guid apgOrMapId)
        {
            if (apgOrMapId == Guid.Empty || m_proxy == null)
            {
                return null;
            }

            var mapId = apgOrMapId;

            // When used normaly, we drag a device in the map navigation control. But the device
            // can use a null apg and should always point to the default apg (display default)
            // When used in designer, we drag apg & use the apg id directly.
            var device = m_proxy.EntityManager.GetEntity<IBOSupportMaps>(mapId);
            // A device or area id resolves to the map it points to. Otherwise the id is used as a
            // map id directly.
            if (device != null)
            {
                mapId = device.Map;
            }

            return m_proxy.EntityManager.GetEntity<IBOMap>(mapId);
        }

        /// <summary>
        /// Closes the given item.
        /// </summary>
        /// <param name="item">The view.</param>
        public void CloseItem(IMapObjectView item)
        {
            CloseItem(new List<IMapObjectView> { item });
        }

        /// <summary>
        /// Closes the given items.
        /// </summary>
        /// <param name="items">The items to close.</param>
        public void CloseItem(IList<IMapObjectView> items)
        {
            m_bubbleManager.Detach(items);

            // The dictionary is iterated over a snapshot so entries can be removed while walking
            // it.
            var itemsCopy = m_currentlyMonitoring.ToList();
            var viewsTiles = items.Select(v => v.UniqueId).ToList();
            foreach (var pair in itemsCopy)
            {
                if (viewsTiles.Contains(pair.Key))
                {
                    m_currentlyMonitoring.TryRemove(pair.Key, out ITileState state);
                }
            }


            // Content is refreshed after the tiles have been removed from monitoring, so the
            // closed items no longer get tiles.
            RefreshDisplayedContent();
            RemoveSelection(items);
        }

        /// <summary>
        /// Recreates the Wms provider and reloads the current map.
        /// </summary>
        /// <param name="config"></param>
        /// <param name="credentials"></param>
        public void RecreateWmsProvider(Lantedor.Mapping.Engine.GreatMaps.Providers.Wms.WmsProviderConfiguration config, ICredentials credentials)
        {
            if (m_geographicMapCanvas != null)
            {
                m_geographicMapCanvas.RecreateWmsProvider(config, credentials);
                // Recreating the provider replaces the canvas engine, so the cached MapEngine must
                // be re-read. All views are then removed so they are rebuilt for the new provider.
                MapEngine = m_geographicMapCanvas?.MapEngine;
                RemoveAllViews();
            }
        }

        /// <summary>
        /// Selects an item on the map given, and zooms to it.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="zoomOnItem">if set to <c>true</c> [zoom on item].</param>
        public void SelectItem(Lantedor.Platform.Interfaces.Maps.IMapObjectView item, bool zoomOnItem = true)
        {
            // Holding Ctrl or Shift, left or right, adds to the current selection instead of
            // replacing it.
            SelectItem(item, Keyboard.IsKeyDown(Key.LeftCtrl) ||
                        Keyboard.IsKeyDown(Key.RightCtrl) ||
                        Keyboard.IsKeyDown(Key.RightShift) ||
                        Keyboard.IsKeyDown(Key.LeftShift), zoomOnItem);
        }

        /// <summary>
        /// Selects the items.
        /// </summary>
        /// <param name="items">The items.</param>
        public void SelectItems(IList<Lantedor.Platform.Interfaces.Maps.IMapObjectView> items)
        {
            SelectItems(items, false);
        }

        /// <summary>
        /// Selects an item on the map given, and zooms to it.
        /// </summary>
        /// <param name="itemId">The item.</param>
        /// <param name="keepCurrentSelection">if set to <c>true</c> [keep current selection].</param>
        /// <param name="zoomOnItem">if set to <c>true</c> [zoom on item].</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "If a real map is given, we dont want this to crash the Business SDK, we leave MobileID handle this.")]
        public void SelectItem(Guid itemId, bool keepCurrentSelection, bool zoomOnItem = true)
        {
            if (itemId != Guid.Empty)
            {
                var view = GetView(itemId);

                if (view != null)
                {
                    SelectItem(view, keepCurrentSelection, zoomOnItem);
                }
            }
        }

        /// <summary>
        /// Selects an item on the map given, and zooms to it.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="keepCurrentSelection">if set to <c>true</c> [keep current selection].</param>
        /// <param name="zoomOnItem">if set to <c>true</c> [zoom on item].</param>
        public void SelectItem(Lantedor.Platform.Interfaces.Maps.IMapObjectView item, bool keepCurrentSelection, bool zoomOnItem = true)
        {
            SelectItems(new List<Lantedor.Platform.Interfaces.Maps.IMapObjectView> { item }, keepCurrentSelection, zoomOnItem);
        }

        /// <summary>
        /// Removes the fields of the given view or shapes in clusters.
        /// </summary>
        /// <param name="view">The view.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "If a real map is given, we dont want this to crash the Business SDK, we leave MobileID handle this.")]
        public void RemoveFields(IMapObjectView view)
        {
            // For a cluster, each contained object's fields are cleared. The cluster's own
            // MapObject is left alone.
            if (view is Cluster)
            {
                foreach (var mapObject in ((Cluster)view).Items)
                {
                    mapObject.Fields = null;
                }
            }
            else
            {
                // A null view throws here.
                view.MapObject.Fields = null;
            }
        }

        /// <summary>
        /// Selects the items.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="keepCurrentSelection">if set to <c>true</c> [keep current selection].</param>
        /// <param name="zoomOnItem">if set to <c>true</c> [zoom on item].</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "I can't see a way to break it down further at the moment")]
        public void SelectItems(IList<Lantedor.Platform.Interfaces.Maps.IMapObjectView> items, bool keepCurrentSelection, bool zoomOnItem = true)
        {
            // Works on a copy so the caller's list is never changed. A null list throws here.
            var itemsToUpdate = items.ToList();

            var currentlySelected = new List<IMapObjectView>();

            //Keep track of items to deselect
            if (!keepCurrentSelection && m_currentlySelected.Count > 0)
            {
                // Selected items that are not in the new request are deselected, except items
                // whose tile has been moved by the user, which stay selected.
                currentlySelected.AddRange(m_currentlySelected.Where(x => itemsToUpdate.Find(i => x.UniqueId == i.Id) == null
                                                                               && m_bubbleManager.HasMovedTile(x) == false));
            }

            foreach (var item in itemsToUpdate)
            {
                // An item that is not yet selected is added. Zooming is done only for clustered
                // views, so the item comes out of its cluster.
                if (m_currentlySelected.Find(x => x.UniqueId == item.Id) == null)
                {
                    if (item is IMapObjectView view)
                    {
                        m_currentlySelected.Add(view);
                        item.IsSelected = true;

                        if (view.IsClustered && zoomOnItem)
                        {
                            ZoomOnView(view.Id);
                        }
                    }
                }
                else if (keepCurrentSelection)
                {
                    // With keepCurrentSelection, choosing an already selected item toggles it off.
                    if (item is IMapObjectView mapObjectView)
                    {
                        currentlySelected.Add(mapObjectView);
                    }
                }
            }

            // Detaching runs before the refresh so deselected items lose their bubbles before the
            // content is rebuilt.
            DetachViews(currentlySelected);

            RefreshDisplayedContent();

            // Listeners receive the selection after it has been synchronized, not the raw request.
            var selected = SynchronizeSelection();
            SelectionChanged?.Invoke(this, new GuidsEventArgs { SelectedGuids = selected });

        }


        /// <summary>
        /// Called when [smart click].
        /// </summary>
        /// <param name="coordinate">The coordinate.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "The method is checking for nulls")]
        public IEnumerable<Guid> SmartClick(Coordinate coordinate)
        {
            // Smart click needs the standard license and an engine. Otherwise, or when the
            // coordinate has no screen position or no map resolves, the result is an empty list.
            if (m_isStandardLicense && MapEngine != null)
            {
                var screenLocation = MapEngine.CoordinateToPixel(coordinate);
                if (screenLocation != null)
                {
                    SmartClickPosition smartClickPosition = new SmartClickPosition(screenLocation.Value.X, screenLocation.Value.Y);

                    var map = GetMap(MapId);

                    if (map != null)
                    {
                        return SmartClickHandler.OnSmartClick(m_workspace, GetViews(), smartClickPosition, map, MapEngine, this);
                    }
                }
            }

            return new List<Guid>();
        }

        /// <summary>
        /// Determines whether the specified view has notification.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <returns>
        ///   <c>true</c> if the specified view has notification; otherwise, <c>false</c>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "If a real map is given, we dont want this to crash the Business SDK, we leave MobileID handle this.")]
        public bool HasNotification(IMapObjectView view)
        {
            return m_bubbleManager.HasNotification(view);
        }

        /// <summary>
        /// Determines whether the specified view has tile.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <returns>
        ///   <c>true</c> if the specified view has tile; otherwise, <c>false</c>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "If a real map is given, we dont want this to crash the Business SDK, we leave MobileID handle this.")]
        public bool HasTile(IMapObjectView view)
        {
            return m_bubbleManager.HasTile(view);
        }

        /// <summary>
        /// Determines whether the specified view has a top most notification.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <returns>
        ///   <c>true</c> if the specified view has a top most notification; otherwise, <c>false</c>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "If a real map is given, we dont want this to crash the Business SDK, we leave MobileID handle this.")]
        public bool HasTopMostNotification(IMapObjectView view)
        {
            return m_bubbleManager.HasTopMostNotification(view);
        }

        /// <summary>
        /// Determines whether the specified view has alarm notification.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <returns>
        ///   <c>true</c> if the specified view has alarm notification; otherwise, <c>false</c>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "If a real map is given, we dont want this to crash the Business SDK, we leave MobileID handle this.")]
        public bool HasAlarmNotification(IMapObjectView view)
        {
            return m_bubbleManager.HasAlarmNotification(view);
        }

        /// <summary>
        /// Determines whether [has alarm tile] [the specified view].
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="alarmGuid">The alarm GUID.</param>
        /// <param name="alarmInstanceId">The alarm instance id.</param>
        /// <returns>
        ///   <c>true</c> if [has alarm tile] [the specified view]; otherwise, <c>false</c>.
        /// </returns>
        public bool HasAlarmTile(IMapObjectView view, Guid alarmGuid, Int32 alarmInstanceId)
        {
            return m_bubbleManager.HasAlarmTile(view, alarmGuid, alarmInstanceId);
        }
        #endregion

        /// <summary>
        /// Displays the tile.
        /// </summary>
        /// <param name="item">The item.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "If a real map is given, we dont want this to crash the Business SDK, we leave MobileID handle this.")]
        public void DisplayTile(Lantedor.Platform.Interfaces.Maps.IMapObjectView item)
        {
            DisplayTile(item, null, false);
        }
    }
}
