using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Routables.Events;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Dependency-property callbacks, proxy / bubble-manager / layer handlers and click handling of MapHost.
    /// </summary>
    public partial class MapHost
    {
        /// <summary>
        /// Optional filter applied to every set of map objects before views are made for them.
        /// With none, all objects are kept.
        /// </summary>
        public FilterMapObjectsDelegate MapObjectsFilter { get; set; }

        /// <summary>Quick-click (smart click) is allowed only with the standard licence.</summary>
        private bool AllowSmartClick => m_isStandardLicense;

        #region Dependency-property callbacks

        private static void OnPropertyDisplayedTileStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MapHost)?.OnDisplayedTileStateChanged();
        }

        private static void OnLockDisplayPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MapHost)?.OnLockDisplayChanged();
        }

        private static void OnLockZoomPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MapHost)?.OnLockZoomChanged();
        }

        private static void OnPropertyMapIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MapHost)?.OnMapIdChanged();
        }

        /// <summary>OnMapIdChanged also reloads when only the parent map differs from the one loaded.</summary>
        private static void OnPropertyParentMapIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MapHost)?.OnMapIdChanged();
        }

        private static void OnPropertySelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MapHost)?.OnSelectedItemsChanged();
        }

        private static void OnPropertyViewAreaChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MapHost)?.OnViewAreaChanged();
        }

        /// <summary>
        /// While the display is locked and the map is ready, the view area stays where it is.
        /// </summary>
        private static object OnPropertyViewAreaCoerceValue(DependencyObject d, object baseValue)
        {
            if (d is MapHost host && host.m_isReady && host.LockDisplay)
            {
                return host.m_viewArea;
            }
            return baseValue;
        }

        private static void OnPropertyIsMonitoringChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MapHost)?.OnIsMonitoringChanged();
        }

        private static void OnPropertySmartClickEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MapHost)?.OnSmartClickEnabledChanged();
        }

        #endregion

        #region Query helpers

        private IList<IMapObject> FilterMapObjects(IList<IMapObject> source)
        {
            var filter = MapObjectsFilter;
            return filter != null ? filter(source) : source;
        }

        /// <summary>Keeps the ids of entities the proxy knows, in order, each once.</summary>
        private List<Guid> FilterOnlyDisplayableEntities(IList<Guid> entities)
        {
            if (m_proxy == null)
            {
                return new List<Guid>();
            }
            return entities.Distinct()
                           .Where(id => id != Guid.Empty && m_proxy.EntityManager.GetEntity<IBOEntity>(id) != null)
                           .ToList();
        }

        /// <summary>Entities linked to the map objects are fetched in one batch before their views are made.</summary>
        private void PrefetchAllMapEntities(IEnumerable<IMapObject> mapObjects)
        {
            if (m_proxy == null)
            {
                return;
            }
            var entities = mapObjects.OfType<MOEntity>()
                                     .Where(mapObject => mapObject.Link.HasValue)
                                     .Select(mapObject => mapObject.Link.Value)
                                     .Distinct()
                                     .ToList();
            if (entities.Count > 0)
            {
                PrefetchHelper.PrefetchEntitiesStandard(m_proxy, entities, ValidFlags.Standard);
            }
        }

        /// <summary>
        /// Smart click needs something with a field of view on the map; send-to-tiles needs an entity.
        /// </summary>
        private void CheckControlsAvailability(IList<IMapObject> mapObjects)
        {
            SmartClickAvailable = AllowSmartClick && mapObjects.OfType<MOFieldOfViewEntity>().Any();
            SendToTilesModeAvailable = mapObjects.OfType<MOEntity>().Any();
        }

        /// <summary>Monitoring follows IsMonitoring before the queried objects are shown.</summary>
        private void UpdateMonitoring()
        {
            OnIsMonitoringChanged();
        }

        /// <summary>
        /// Called for a view entering a cluster (cluster given) or leaving one (null). A clustered view
        /// cannot keep its tile displayed, and the cluster monitors its members as configured.
        /// </summary>
        private void Clusterize(IMapObjectView view, Cluster cluster)
        {
            if (view == null || cluster == null)
            {
                return;
            }
            cluster.MonitorEvents = Monitoring.MonitorClusteredEntities;
            if (m_currentlyMonitoring.TryRemove(view.UniqueId, out _))
            {
                RefreshDisplayedContent();
            }
        }

        #endregion

        #region Proxy, bubble manager and layers

        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            if (m_disposed || e?.Updates == null || e.Updates.Count == 0)
            {
                return;
            }
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (m_disposed)
                {
                    return;
                }
                var views = GetViews();
                var updates = new Dictionary<EventUpdateData, IList<IMapObjectView>>();
                foreach (var update in e.Updates.Where(u => u != null))
                {
                    var viewsOfEntity = views.Where(v => v.MapObject?.Link == update.EntityGuid).ToList();
                    if (viewsOfEntity.Count > 0)
                    {
                        updates[update] = viewsOfEntity;
                    }
                }
                UpdateViews(updates);
                // A change of the shown map itself reloads its objects.
                if (e.Updates.Any(u => u != null && u.EntityGuid == m_mapId))
                {
                    Query();
                }
            }), DispatcherPriority.Background);
        }

        /// <summary>Views of the session are dropped when it ends.</summary>
        private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!m_disposed)
                {
                    RemoveAllViews();
                }
            }));
        }

        /// <summary>The map objects are queried again for the new session.</summary>
        private void OnProxyLoggedOn(object sender, LoggedOnEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (!m_disposed)
                {
                    Query();
                }
            }));
        }

        private void OnBubbleManagerTileClosed(object sender, IMapObjectView view)
        {
            if (view != null)
            {
                HideTileUpdateContent(view);
            }
            TileClosed?.Invoke(this, EventArgs.Empty);
        }

        private void OnBubbleManagerTileGotFocus(object sender, ITileState state)
        {
            DisplayedTileState = state;
        }

        /// <summary>
        /// Layer visibility changes come in bursts (a tree of layers); they are gathered for 250 ms
        /// before the objects are queried again.
        /// </summary>
        private void OnLayerIsDisplayedChanged(object sender, EventArgs e)
        {
            if (m_disposed)
            {
                return;
            }
            if (m_layerIsDislayedChangedTimer == null)
            {
                m_layerIsDislayedChangedTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(250) };
                m_layerIsDislayedChangedTimer.Tick += OnLayerIsDisplayedChangedTimerTick;
            }
            m_layerIsDislayedChangedTimer.Stop();
            m_layerIsDislayedChangedTimer.Start();
        }

        private void OnLayerIsDisplayedChangedTimerTick(object sender, EventArgs e)
        {
            m_layerIsDislayedChangedTimer.Stop();
            if (m_disposed)
            {
                return;
            }
            LayersChanged?.Invoke(this, EventArgs.Empty);
            Query();
        }

        #endregion

        #region Clicks

        /// <summary>In smart-click mode a left click runs the smart click at the mouse-down point.</summary>
        private void HandleSingleClick()
        {
            if (IsInSmartClickMode)
            {
                ProcessSmartInputs();
            }
        }

        /// <summary>A right click leaves the smart-click toggle, else clears the selection.</summary>
        private void HandleSingleRightClick()
        {
            if (SmartClickToggleEnabled)
            {
                SmartClickToggleEnabled = false;
                return;
            }
            ClearSelection();
        }

        /// <summary>A double right click zooms out one step unless the zoom is locked.</summary>
        private void HandleDoubleRightClick()
        {
            if (MapEngine != null && !LockZoom && MapEngine.CanZoomOut)
            {
                MapEngine.ZoomOut();
            }
        }

        #endregion

        /// <summary>
        /// Shows the tile of the view (see the three-argument overload); with
        /// <paramref name="displayCorrectSide"/> the bubbles are placed again afterwards, so that
        /// the new tile opens on the side of its item that stays inside the map.
        /// </summary>
        public void DisplayTile(IMapObjectView item, ITileContentGroup content, bool displayCorrectSide, bool force = false)
        {
            DisplayTile(item, content, force);
            if (displayCorrectSide)
            {
                m_bubbleManager?.UpdateBubbleBounds();
            }
        }

        /// <summary>
        /// Loads the entities the new views show: first those each view needs to be drawn, then the
        /// further ones (devices, parents) it shows once drawn. The views are invalidated once
        /// their entities are loaded.
        /// </summary>
        private async System.Threading.Tasks.Task PrefetchViewsAsync(IList<IMapObjectView> views)
        {
            var proxy = m_proxy;
            if (proxy == null || views == null || views.Count == 0)
            {
                return;
            }

            var first = views.SelectMany(v => v.Prefetch() ?? Enumerable.Empty<Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData>()).ToList();
            foreach (var group in first.GroupBy(q => q.Flags))
            {
                await PrefetchHelper.PrefetchEntitiesStandardAsync(proxy, group.Select(q => q.EntityId).Distinct().ToList(), group.Key);
            }

            var extended = views.SelectMany(v => v.PrefetchExtended(proxy) ?? Enumerable.Empty<Lantedor.Epsilon.Common.Interfaces.Pages.PrefetchQueryData>()).ToList();
            foreach (var group in extended.GroupBy(q => q.Flags))
            {
                await PrefetchHelper.PrefetchEntitiesStandardAsync(proxy, group.Select(q => q.EntityId).Distinct().ToList(), group.Key);
            }

            if (m_disposed)
            {
                return;
            }
            Dispatcher.Invoke(() =>
            {
                foreach (var view in views)
                {
                    view.Invalidate(MapObjectValidFlags.All, true);
                }
            });
        }

        /// <summary>Shows the content in a bubble on the view; <paramref name="automaticHide"/> false keeps it open until closed.</summary>
        public void DisplayContent(Lantedor.Platform.Interfaces.Maps.IMapObjectView view, System.Windows.FrameworkElement content, bool automaticHide)
        {
            DisplayContent(view, content, autoHide: automaticHide);
        }

        /// <summary>
        /// Shows the entities on that monitor; <paramref name="clearTiles"/> forces them into the tiles in place of what
        /// they show, <paramref name="newInstance"/> shows them in a new task.
        /// </summary>
        public void DisplayEntities(System.Collections.Generic.IList<System.Guid> entities, int? monitorId, bool clearTiles, bool newInstance = false)
        {
            DisplayEntities(entities, clearTiles, monitorId, newInstance);
        }
    }
}
