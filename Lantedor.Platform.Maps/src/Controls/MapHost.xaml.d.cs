/*
 * Handles part of the map host control's work. It turns a lasso hit test into requests to display
 * entities, and it keeps the monitoring host, the selection and the displayed tile state in step
 * with the host's own collections. It also decides whether send-to-tiles, area-zoom or smart-click
 * mode is active, using toolbar buttons and modifier keys. Each Subscribe method attaches exactly
 * the handlers that its Unsubscribe twin detaches, and each does nothing when its source is null.
 * Both methods of a pair must therefore run against the same canvas, engine, proxy, bubble manager
 * or layer manager instance, or handlers are leaked or doubled.
 */
namespace Lantedor.Platform.Maps.Controls;

using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.Common.Enumerations;
using Lantedor.Platform.Configuration;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Editor.Elements;
using Lantedor.Platform.Maps.Extensions;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Maps.Monitoring;
using Lantedor.Platform.Monitoring;
using Lantedor.Platform.Resources;
using Lantedor.Platform.Resources.Provider;
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Routables;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Windows.Controls;
using Lantedor.Workspace;
using Lantedor.Workspace.Commands;
using Lantedor.Workspace.Options;
using Lantedor.Workspace.Services;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;
using IDependencyPropertyContainer = Lantedor.Synergis.Common.Interfaces.Export.IDependencyPropertyContainer;
using WorkspaceConverter = Lantedor.Synergis.Windows.Data.WorkspaceConverter;

/// <summary>
/// Interaction logic for MapHost.xaml
/// </summary>
public partial class MapHost : UserControl, IMapHost
{
    /// <summary>
    /// Delegate used to filter map objects
    /// </summary>
    /// <param name="source">sources to filter</param>
    /// <returns>filtered map objects</returns>
    public delegate IList<IMapObject> FilterMapObjectsDelegate(IList<IMapObject> source);

    /// <summary>
    /// Collects the ids of the entities hit by the given geometry into two lists, one for ordinary
    /// entities and one for tile layouts. It then hides and resets the lasso, reads the smart click
    /// options from the workspace's Map options, and sends the ids to DisplayEntities.
    /// </summary>
    private void DisplayHitTestEntities(HitTestParameters hitTestGeometry)
    {
        var itemsHit = new List<Guid>();
        var layoutsHit = new List<Guid>();

        // The callback always returns Continue, so every visual under the geometry is visited, not
        // only the topmost one. A hit on an inner element is resolved to the MapItem that encloses
        // it, and invisible items are ignored.
        VisualTreeHelper.HitTest(this, null, new HitTestResultCallback(result =>
        {
            var element = result.VisualHit as FrameworkElement;
            MapItem item = element == null ? null : DependencyObjectHelper.FindAncestor<MapItem>(element);
            if (item != null && item.IsVisible)
            {
                // A cluster contributes all of its linked member entities without the lasso centre
                // test. Its tile layouts go to the layout list and never to the item list.
                if (item is Cluster cluster)
                {
                    itemsHit.AddRange(cluster.Items.OfType<MOEntity>()
                        .Where(mapEntity => !(mapEntity is MOTileLayout))
                        .Where(mapEntity => mapEntity.Link.HasValue && itemsHit.All(id => id != mapEntity.Link.Value))
                        .Select(mapEntity => mapEntity.Link.Value));
                    layoutsHit.AddRange(cluster.Items.OfType<MOTileLayout>()
                        .Where(layout => layout.Link.HasValue && layoutsHit.All(id => layout.Link.HasValue && id != layout.Link.Value))
                        .Select(layout => layout.Link.Value));
                }
                else if (item.MapObject is MOEntity entity)
                {
                    // A missing link becomes Guid.Empty, so unlinked entities are dropped by the
                    // next test.
                    Guid entityId = entity.Link.GetValueOrDefault();
                    if (entityId != Guid.Empty)
                    {
                        // A single entity counts only if its centre lies inside the lasso, and the
                        // edges count as inside. For example, an item with left 100 and width 20
                        // has centreX 110. A lasso with left 50 and width 60 spans 50 to 110 and
                        // includes it, while a lasso 58 wide (50 to 108) does not.
                        double centerX = Canvas.GetLeft(item) + item.ActualWidth / 2d;
                        double centerY = Canvas.GetTop(item) + item.ActualHeight / 2d;
                        double lassoLeft = Canvas.GetLeft(LassoRectangle);
                        double lassoTop = Canvas.GetTop(LassoRectangle);
                        bool isInsideLasso = centerX >= lassoLeft && centerX <= lassoLeft + LassoRectangle.ActualWidth
                                             && centerY >= lassoTop && centerY <= lassoTop + LassoRectangle.ActualHeight;
                        if (isInsideLasso)
                        {
                            // Layouts go to their own list; any other entity goes to the items
                            // list. Either way an id is added only if it is not
                            // already there.
                            if (entity is MOTileLayout && layoutsHit.All(id => id != entityId))
                            {
                                layoutsHit.Add(entityId);
                            }
                            else if (!(entity is MOTileLayout) && itemsHit.All(id => id != entityId))
                            {
                                itemsHit.Add(entityId);
                            }
                        }
                    }
                }
            }
            return HitTestResultBehavior.Continue;
        }), hitTestGeometry);

        // The lasso is collapsed and zeroed only after the hit test, because the centre test above
        // reads its position and size.
        LassoRectangle.Visibility = Visibility.Collapsed;
        LassoRectangle.Height = 0d;
        LassoRectangle.Width = 0d;

        // Without a workspace, the collected ids are discarded and nothing is displayed.
        if (m_workspace != null)
        {
            // These defaults stay in effect when an option is absent or its text does not parse.
            MapEntityAction action = MapEntityAction.DisplayInTile;
            int monitorId = 0;
            IOptionsExtension options = ((Lantedor.Workspace.IWorkspace)m_workspace).Options["Map"];
            var container = (IDependencyPropertyContainer)options;

            // The option value is read by name and parsed from its ToString text, so Enum.TryParse
            // accepts either the member name or its numeric value.
            if (options != null && container["MapEntityActionOnSmartClick"] != null
                && Enum.TryParse<MapEntityAction>(container["MapEntityActionOnSmartClick"].ToString(), out MapEntityAction parsedAction))
            {
                action = parsedAction;
            }

            if (options != null && container["MapEntityActionMonitorIdOnSmartClick"] != null
                && int.TryParse(container["MapEntityActionMonitorIdOnSmartClick"].ToString(), out int parsedMonitorId))
            {
                monitorId = parsedMonitorId;
            }

            // Only DisplayInNewTask opens a new task; any other parsed action displays in the
            // current one.
            bool openInNewTask = action == MapEntityAction.DisplayInNewTask;

            if (itemsHit.Count > 0)
            {
                // Ordinary entities are filtered to the displayable ones and sent together in one
                // call, with the layout flag set to false.
                List<Guid> displayable = FilterOnlyDisplayableEntities(itemsHit);
                DisplayEntities(displayable, monitorId, false, openInNewTask);
            }

            if (layoutsHit.Count > 0)
            {
                // Layouts are not filtered, and each one is sent in its own call with the layout
                // flag set to true, so three layouts produce three calls.
                foreach (Guid layoutId in layoutsHit)
                {
                    DisplayEntities(new List<Guid> { layoutId }, monitorId, true, openInNewTask);
                }
            }
        }
    }

    /// <summary>
    /// DisplayedTileState gets a value only when exactly one tile is being monitored. With zero or
    /// with several entries it is set to null.
    /// </summary>
    private void RefreshDisplayedContent()
    {
        ITileState displayed = null;
        if (m_currentlyMonitoring.Count == 1)
        {
            displayed = m_currentlyMonitoring.FirstOrDefault().Value;
        }
        DisplayedTileState = displayed;
    }

    /// <summary>
    /// Does nothing until a map engine exists and GetViews returns a list. The onlyVisibleViews
    /// flag is passed straight to the canvas.
    /// </summary>
    private void RepositionViews(bool onlyVisibleViews)
    {
        if (MapEngine != null)
        {
            IList<IMapObjectView> views = GetViews();
            if (views != null)
            {
                m_geographicMapCanvas.Reposition(views, onlyVisibleViews);
            }
        }
    }

    /// <summary>
    /// Runs the entity lookup on the thread pool. If the id belongs to an IBOSupportMaps entity,
    /// its Map id is returned. Otherwise the input id comes back unchanged, so an id that is
    /// already a map id, or an unknown id, passes through.
    /// </summary>
    private Task<Guid> RetrieveMapIdAsync(Guid mapId)
    {
        return System.Threading.Tasks.Task.Run(() =>
        {
            var entity = m_proxy.EntityManager.GetEntity<IBOSupportMaps>(mapId);
            if (entity != null)
            {
                return entity.Map;
            }
            return mapId;
        });
    }

    /// <summary>
    /// Attaches this host to monitoring only while IsMonitoring is true and detaches it otherwise.
    /// Calling it therefore also brings the monitor's host back in line with IsMonitoring.
    /// </summary>
    private void StartMonitoring()
    {
        if (m_mapMonitoring != null)
        {
            if (IsMonitoring)
            {
                m_mapMonitoring.Host = this;
                return;
            }
            m_mapMonitoring.Host = null;
        }
    }

    private void StopMonitoring()
    {
        if (m_mapMonitoring != null)
        {
            m_mapMonitoring.Host = null;
        }
    }

    /// <summary>
    /// Every handler added here is removed by UnsubscribeMapControl, so the two must be called in
    /// matching pairs on the same canvas.
    /// </summary>
    private void SubscribeMapControl()
    {
        if (m_geographicMapCanvas != null)
        {
            m_geographicMapCanvas.LayersReset += OnMapControlLayersReset;
            m_geographicMapCanvas.LayersLoaded += OnLayersLoaded;
            m_geographicMapCanvas.MapEngineLoaded += OnMapEngineLoaded;
            m_geographicMapCanvas.SelectionChanged += OnMapControlSelectionChanged;
            m_geographicMapCanvas.ViewChanged += OnMapControlViewChanged;
            m_geographicMapCanvas.RefreshMapObjectsRequested += OnRefreshMapObjectsRequested;
            m_geographicMapCanvas.ControlsMarginChanged += OnMapControlsMarginChanged;
            m_geographicMapCanvas.SizeChanged += OnMapControlSizeChanged;
        }
    }

    private void UnsubscribeMapControl()
    {
        if (m_geographicMapCanvas != null)
        {
            m_geographicMapCanvas.LayersReset -= OnMapControlLayersReset;
            m_geographicMapCanvas.LayersLoaded -= OnLayersLoaded;
            m_geographicMapCanvas.MapEngineLoaded -= OnMapEngineLoaded;
            m_geographicMapCanvas.SelectionChanged -= OnMapControlSelectionChanged;
            m_geographicMapCanvas.ViewChanged -= OnMapControlViewChanged;
            m_geographicMapCanvas.RefreshMapObjectsRequested -= OnRefreshMapObjectsRequested;
            m_geographicMapCanvas.ControlsMarginChanged -= OnMapControlsMarginChanged;
            m_geographicMapCanvas.SizeChanged -= OnMapControlSizeChanged;
        }
    }

    /// <summary>
    /// LatencyDetected is hooked only when the engine implements IMapProviderSupport, and the
    /// unsubscribe method makes the same check before unhooking it.
    /// </summary>
    private void SubscribeMapEngine()
    {
        if (MapEngine != null)
        {
            MapEngine.Ready += OnMapEngineReady;
            MapEngine.MouseUp += OnMapEngineMouseUp;
            if (MapEngine is IMapProviderSupport providerSupport)
            {
                providerSupport.LatencyDetected += OnMapEngineLatencyDetected;
            }
        }
    }

    private void UnsubscribeMapEngine()
    {
        if (MapEngine != null)
        {
            MapEngine.Ready -= OnMapEngineReady;
            MapEngine.MouseUp -= OnMapEngineMouseUp;
            if (MapEngine is IMapProviderSupport providerSupport)
            {
                providerSupport.LatencyDetected -= OnMapEngineLatencyDetected;
            }
        }
    }

    /// <summary>
    /// Entity invalidation comes from the entity manager, while the log-on and log-off events are
    /// reached through a cast of the proxy.
    /// </summary>
    private void SubscribeProxy()
    {
        if (m_proxy != null)
        {
            m_proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
            ((ITodoRemoveFromProxy)m_proxy).LoggedOff += OnProxyLoggedOff;
            ((ITodoRemoveFromProxy)m_proxy).LoggedOn += OnProxyLoggedOn;
        }
    }

    private void UnsubscribeProxy()
    {
        if (m_proxy != null)
        {
            m_proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            ((ITodoRemoveFromProxy)m_proxy).LoggedOff -= OnProxyLoggedOff;
            ((ITodoRemoveFromProxy)m_proxy).LoggedOn -= OnProxyLoggedOn;
        }
    }

    private void SubscribeBubbleManager()
    {
        if (m_bubbleManager != null)
        {
            m_bubbleManager.TileClosed += OnBubbleManagerTileClosed;
            m_bubbleManager.TileGotFocus += OnBubbleManagerTileGotFocus;
        }
    }

    private void UnsubscribeBubbleManager()
    {
        if (m_bubbleManager != null)
        {
            m_bubbleManager.TileClosed -= OnBubbleManagerTileClosed;
            m_bubbleManager.TileGotFocus -= OnBubbleManagerTileGotFocus;
        }
    }

    private void SubscribeLayersManager()
    {
        if (LayerManager != null)
        {
            LayerManager.LayerIsDisplayedChanged += OnLayerIsDisplayedChanged;
        }
    }

    private void UnsubscribeLayersManager()
    {
        if (LayerManager != null)
        {
            LayerManager.LayerIsDisplayedChanged -= OnLayerIsDisplayedChanged;
        }
    }

    /// <summary>
    /// Builds the id list from the currently selected views, skipping null views, and assigns it to
    /// SelectedItems. Alarm notifications are refreshed after the new selection is set. The same
    /// list is returned to the caller.
    /// </summary>
    private List<Guid> SynchronizeSelection()
    {
        var selection = new List<Guid>();
        foreach (IMapObjectView view in m_currentlySelected)
        {
            if (view != null)
            {
                selection.Add(view.UniqueId);
            }
        }

        try
        {
            // The flag is raised only for the assignment, and the finally block clears it even if
            // the setter throws.
            m_isApplyingSelection = true;
            SelectedItems = selection;
        }
        finally
        {
            m_isApplyingSelection = false;
        }

        if (m_mapMonitoring != null)
        {
            m_mapMonitoring.UpdateAlarmsNotifications();
        }
        return selection;
    }

    /// <summary>
    /// Pairs with a null key or a null view list are skipped. Every view in a list receives that
    /// pair's update data.
    /// </summary>
    private void UpdateViews(IDictionary<EventUpdateData, IList<IMapObjectView>> updates)
    {
        foreach (KeyValuePair<EventUpdateData, IList<IMapObjectView>> pair in updates.Where(pair => pair.Key != null && pair.Value != null))
        {
            EventUpdateData data = pair.Key;
            foreach (IMapObjectView view in pair.Value)
            {
                view.Update(data);
            }
        }
    }

    /// <summary>
    /// Marks the visual as not selected. The view is removed from monitoring, and the displayed
    /// tile state is recomputed, only if it was being monitored. It is then removed from the
    /// selection in every case.
    /// </summary>
    private void HideTileUpdateContent(IMapObjectView view)
    {
        ((Lantedor.Platform.Maps.Layers.Visual.KmlVisual)view).IsSelected = false;
        if (m_currentlyMonitoring.ContainsKey(view.UniqueId))
        {
            m_currentlyMonitoring.TryRemove(view.UniqueId, out _);
            RefreshDisplayedContent();
        }
        RemoveSelection(new List<IMapObjectView> { view });
    }

    /// <summary>
    /// If the resource found under the key is not a WorkspaceConverter, nothing is initialized.
    /// </summary>
    private void InitializeWorkspaceConverter(string key)
    {
        (FindResource(key) as WorkspaceConverter)?.Initialize(m_workspace);
    }

    /// <summary>
    /// The menu is created lazily and only once, so MapSelected is hooked a single time however
    /// often this method is called.
    /// </summary>
    private void EnsureNavigationMenuIsCreated()
    {
        if (m_navigationMenu != null)
        {
            return;
        }
        m_navigationMenu = new NavigationMenu();
        m_navigationMenu.Initialize(m_workspace);
        m_navigationMenu.MapSelected += OnNavigationMapSelected;
    }

    /// <summary>
    /// The refresh flag is set before MapId changes. SetCurrentValue changes the value without
    /// replacing any binding on MapIdProperty, and SelectedMapChanged is raised afterwards.
    /// </summary>
    private void SelectMap(Guid entityId)
    {
        m_refreshCurrentMap = true;
        SetCurrentValue(MapIdProperty, entityId);
        SelectedMapChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// The Tag is parsed as a Shape, ignoring case. A menu item whose Tag names no shape gets no
    /// icon, and a matching one gets a 16-pixel gray shape image.
    /// </summary>
    private void MenuItem_Initialized(object sender, EventArgs e)
    {
        if (sender is MenuItem menuItem && Enum<Shape>.TryParse(menuItem.Tag.ToString(), true, out Shape shape))
        {
            menuItem.Icon = new System.Windows.Controls.Image { Source = ShapeProvider.GetImageSource(shape, 16d, Brushes.Gray) };
        }
    }

    /// <summary>
    /// Sets a one-shot flag that UpdateModeState reads and clears when send-to-tiles mode is
    /// entered.
    /// </summary>
    private void OnSendToTilesModeClicked(object sender, RoutedEventArgs e)
    {
        m_sendToTilesButtonWasPressed = true;
        UpdateModeState();
    }

    /// <summary>
    /// Sets a one-shot flag that UpdateModeState reads and clears when area-zoom mode is entered.
    /// </summary>
    private void OnZoomAreaModeClicked(object sender, RoutedEventArgs e)
    {
        m_areaZoomButtonWasPressed = true;
        UpdateModeState();
    }

    /// <summary>
    /// Modes are checked in priority order: send to tiles (button or Alt), then area zoom (button
    /// or Ctrl), then smart click. For example, holding Alt and Ctrl together enters send-to-tiles
    /// mode and switches area zoom off. Entering either of the first two modes also turns the smart
    /// click toggle off.
    /// </summary>
    private void UpdateModeState()
    {
        if (m_geographicMapCanvas == null)
        {
            return;
        }

        IsSendToTilesMode = m_sendToTilesButtonWasPressed || Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt);
        if (IsSendToTilesMode)
        {
            m_sendToTilesButtonWasPressed = false;
            m_geographicMapCanvas.IsAreaZoomMode = false;
            SmartClickToggleEnabled = false;
            return;
        }

        m_geographicMapCanvas.IsAreaZoomMode = m_areaZoomButtonWasPressed || Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
        if (m_geographicMapCanvas.IsAreaZoomMode)
        {
            m_areaZoomButtonWasPressed = false;
            SmartClickToggleEnabled = false;
            return;
        }

        // Smart click needs both AllowSmartClick and SmartClickAvailable. It also needs either the
        // toggle, or Shift held while not in locate-me mode and without the left Ctrl key.
        bool isShiftDown = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
        IsInSmartClickMode = AllowSmartClick && SmartClickAvailable
                             && (SmartClickToggleEnabled || (isShiftDown && !IsLocateMeMode && !Keyboard.IsKeyDown(Key.LeftCtrl)));
    }

    /// <summary>
    /// The menu's DataContext is set to this host so its bindings resolve against the control.
    /// </summary>
    private void OnContextMenuLoaded(object sender, RoutedEventArgs e)
    {
        if (sender is ContextMenu contextMenu)
        {
            contextMenu.DataContext = this;
        }
    }

    /// <summary>
    /// Coerces a requested view area while zoom or display is locked, provided the canvas, proxy
    /// and engine exist and events are not being ignored. The map's default view is used as the
    /// base, or the engine's current view area when the default is empty. LockDisplay pins the view
    /// to that area. LockZoom instead builds a rectangle from the default area and the requested
    /// centre through GetRectCenteredOnCoords. In every other case the requested area is returned
    /// unchanged.
    /// </summary>
    private LatLngRectangle OnViewAreaCoerceValue(LatLngRectangle viewArea)
    {
        bool isLocked = LockZoom || LockDisplay;
        bool canCoerce = m_geographicMapCanvas != null && m_workspace?.Proxy != null && MapEngine != null;

        if (canCoerce && isLocked && !m_ignoreEvents)
        {
            var map = m_workspace.Proxy.EntityManager.GetEntity<IBOMap>(m_mapId);
            if (map != null)
            {
                LatLngRectangle defaultViewArea = map.DefaultView.ViewArea;
                if (defaultViewArea == LatLngRectangle.Empty)
                {
                    defaultViewArea = MapEngine.GetViewArea(true);
                }

                if (defaultViewArea != LatLngRectangle.Empty)
                {
                    Coordinate center = viewArea.Center;
                    LatLngRectangle target = LockDisplay ? defaultViewArea : GetRectCenteredOnCoords(center, defaultViewArea);
                    // The locked target still goes through the canvas adjustment before it is
                    // returned.
                    return m_geographicMapCanvas.ComputeAdjustedViewArea(target, false);
                }
            }
        }
        return viewArea;
    }

    /// <summary>
    /// Toggles the canvas scale and the host's IsScaleVisible flag separately, then picks the
    /// option label from the new state of the host flag.
    /// </summary>
    private void OnScaleVisbilityButtonClicked(object sender, RoutedEventArgs e)
    {
        m_geographicMapCanvas.IsScaleVisible = !m_geographicMapCanvas.IsScaleVisible;
        IsScaleVisible = !IsScaleVisible;
        ScaleIndicatorOptionContent = IsScaleVisible ? TLanguage.GetString(17313) : TLanguage.GetString(17312);
    }
}
