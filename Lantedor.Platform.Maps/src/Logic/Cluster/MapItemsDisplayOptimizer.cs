/*
 * Decides which map object views are shown on their own and which are folded into clusters, then
 * applies that to a view dictionary shared with the caller and keyed by object Guid.
 * AddAndClusterizeItemsAsync gathers the items, filters them by visible layer, runs
 * ClusteringHandler.Clusterize on a worker thread, then queues the view changes onto the canvas
 * Dispatcher. FilterItems, ShowViewAreaItems and RepositionViews serve those stages. The canvas
 * reference is the state checked between stages, and disposal clears it so later and queued work
 * returns early.
 */
namespace Lantedor.Platform.Maps.Logic.Cluster
{
    using Lantedor.Collections.Generic;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Controls;
    using Lantedor.Platform.Maps.Extensions;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Platform.Maps.MapObjects;
    using Lantedor.Threading.Tasks;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using IFallbackLayerSupport = Lantedor.Mapping.Interface.IFallbackLayerSupport;

    /// <summary>
    /// Handles the optimization of map item display, including clustering and visibility.
    /// </summary>
    public class MapItemsDisplayOptimizer : Disposable
    {
        /// <summary>
        /// Shared with the caller; this class reads entries, flags their cluster state and removes
        /// stale ones, but never adds entries itself.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, IMapObjectView> m_views;
        /// <summary>
        /// Not readonly because OnDispose sets it to null; the async method checks it again after
        /// its await and inside the queued UI work.
        /// </summary>
        private GeographicMapCanvas m_mapCanvas;
        private readonly IMapObjectsReference m_mapObjectsReference;

        private System.Windows.Threading.Dispatcher Dispatcher => m_mapCanvas?.Dispatcher;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapItemsDisplayOptimizer"/> class.
        /// </summary>
        public MapItemsDisplayOptimizer(GeographicMapCanvas mapCanvas, ConcurrentDictionary<Guid, IMapObjectView> views, IMapObjectsReference reference = null)
        {
            m_views = views;
            m_mapCanvas = mapCanvas;
            m_mapObjectsReference = reference;
        }

        /// <summary>
        /// Adds items and performs clustering asynchronously.
        /// </summary>
        public async Task<bool> AddAndClusterizeItemsAsync(IList<IMapObject> items, Action<IList<IMapObject>> createViewsAction, Action<IMapObjectView, Cluster> clusterizeAction, Action<IMapObjectView, IMapObject> showViewsAction, bool isEnabled, bool isAtMaxZoomLevel, bool includesAllItems = true, CancellationToken token = default)
        {
            // Returns false without queuing anything when the canvas is gone, the token is
            // cancelled, or the current map changed during clustering; otherwise it queues the UI
            // work and returns before that work runs.
            if (m_mapCanvas == null)
            {
                return false;
            }

            // Captured so a result computed for a map the user has since left can be discarded.
            var clusterizingMap = m_mapCanvas.CurrentMap;
            // A HashSet drops duplicates, so a static object also passed in items is handled once.
            var itemsToClusterize = new HashSet<IMapObject>(items);
            // Static objects are merged only when items is the full set; a partial update also
            // skips removing old views further down.
            if (includesAllItems)
            {
                var staticMapObjects = m_mapObjectsReference?.GetStaticMapObjects();
                if (staticMapObjects != null)
                {
                    itemsToClusterize.AddRange(staticMapObjects);
                }
            }

            // Starts as the unclustered set, so at max zoom or with clustering off every item
            // passes through as itself.
            var clusterItems = (IEnumerable<IMapObject>)(itemsToClusterize);
            // Clustering needs the option on, at least one item, and the layer with this fixed id
            // to exist and be visible; a missing manager or layer gives false.
            var shouldClusterize = isEnabled && itemsToClusterize.Any() && m_mapCanvas.LayersManager?.GetLayer(new Guid("{6ED1310F-A602-4C29-92DB-34FA69FAB725}"))?.Visibility == Visibility.Visible;
            if (!isAtMaxZoomLevel && shouldClusterize)
            {
                var filteredItems = FilterItems(itemsToClusterize);
                // Runs on a thread-pool thread; the token is passed on to the handler.
                clusterItems = await Task.Run(() => ClusteringHandler.Clusterize(Dispatcher, filteredItems, m_mapCanvas?.MapEngine, token));
            }

            if (token.IsCancellationRequested)
            {
                return false;
            }

            // Re-checked after the await, since disposal or a map switch during clustering makes
            // the result stale.
            if (m_mapCanvas == null || clusterizingMap != m_mapCanvas.CurrentMap)
            {
                return false;
            }

            // Maps each item view to the cluster that absorbed it; if an item shows up in several
            // clusters, the last one wins.
            var clusteredItems = new Dictionary<IMapObjectView, MOCluster>();
            var newItems = new List<IMapObject>();
            var clustersToReposition = new List<IMapObject>();
            // In the designer, or with no reference, the set is null and only old Cluster views
            // are marked for removal.
            var allMapObjectsIds = !m_mapCanvas.IsInDesigner ? m_mapObjectsReference?.GetMapObjectIds() : null;
            // Taken before createViewsAction runs, so with includesAllItems every previous Cluster
            // view is dropped each run, along with views whose object id is no longer listed.
            var viewsToRemove = m_views.Values.Where(x => x is Cluster || (allMapObjectsIds != null && !allMapObjectsIds.Contains(x.UniqueId))).ToList();
            clusterItems.ForEach(x =>
            {
                // Anything without a view yet, plain object or new cluster, is collected for
                // creation.
                if (!m_views.ContainsKey(x.Guid))
                {
                    newItems.Add(x);
                }

                if (x is MOCluster cluster)
                {
                    clustersToReposition.Add(cluster);
                    foreach (var item in cluster.Items)
                    {
                        // Members that have no view yet are skipped and so are not flagged as
                        // clustered.
                        if (m_views.TryGetValue(item.Guid, out var itemView))
                        {
                            itemView.IsClustered = true;
                            if (itemView.MapObject != null)
                            {
                                itemView.MapObject.ClusterId = cluster.Guid;
                            }

                            if (!clusteredItems.ContainsKey(itemView))
                            {
                                clusteredItems.Add(itemView, cluster);
                            }
                            else
                            {
                                clusteredItems[itemView] = cluster;
                            }
                        }
                    }
                }
            });


            // All view changes happen on the UI thread; the task is passed to FireAndForget rather
            // than awaited.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (m_mapCanvas == null)
                {
                    return;
                }

                // Checked again on the UI thread because the map can change between queuing and
                // running.
                if (!token.IsCancellationRequested && clusterizingMap == m_mapCanvas.CurrentMap)
                {
                    // Views are matched by UniqueId against object Guid, so every member of a
                    // cluster is left out of the show step.
                    var clusteredItemGuids = clusteredItems.Keys.Select(item => item.UniqueId);
                    var unclusteredItems = itemsToClusterize.Where(item => !clusteredItemGuids.Contains(item.Guid));
                    // Only objects that came back as themselves get unflagged; at max zoom with
                    // clustering enabled that is the whole set, while the empty list leaves
                    // existing flags as they are.
                    ShowViewAreaItems(unclusteredItems, showViewsAction,
                        shouldClusterize ? clusterItems : new List<IMapObject>());

                    // Create new non-clustered views and reposition everything that needs repositioning.
                    createViewsAction.Invoke(newItems);
                    // RepositionViews only finds views already in m_views, so it has to follow
                    // createViewsAction.
                    RepositionViews(newItems);
                    RepositionViews(clustersToReposition);

                    if (includesAllItems)
                    {
                        // Remove old views
                        foreach (var view in viewsToRemove)
                        {
                            // Removal is keyed by UniqueId; clusterizeAction is then called with a
                            // null cluster before the view leaves the canvas.
                            m_views.TryRemove(view.UniqueId, out _);
                            clusterizeAction?.Invoke(view, null);
                            m_mapCanvas.Remove(view);

                            if (view is IDisposable disposable)
                            {
                                disposable.Dispose();
                            }
                        }
                    }

                    // Update clusters (cluster object positions and associated items)
                    clusteredItems.ForEach(x =>
                    {
                        // The cluster view is looked up after creation; if it is missing or not a
                        // Cluster, the action receives null.
                        m_views.TryGetValue(x.Value.Guid, out var cluster);
                        clusterizeAction?.Invoke(x.Key, cluster as Cluster);
                    });
                }
            })).Task.FireAndForget();

            // True whenever there was at least one item, whether or not clustering ran.
            return itemsToClusterize.Any();
        }

        /// <summary>
        /// Keeps items whose layer panel is visible; IFallbackLayerSupport items resolve their
        /// layer through TryGetLayer with their fallback id, and with no layer manager the list is
        /// empty, so nothing gets clustered.
        /// </summary>
        private IList<IMapObject> FilterItems(IEnumerable<IMapObject> items)
        {
            var newItems = new List<IMapObject>();

            if (m_mapCanvas?.LayersManager != null)
            {
                foreach (var item in items)
                {
                    var layerId = item.GetLayerId();
                    var layer = item is IFallbackLayerSupport fallbackLayerSupport ? m_mapCanvas.LayersManager.TryGetLayer(layerId, fallbackLayerSupport.LayerFallbackId) : m_mapCanvas.LayersManager.GetLayer(layerId);
                    if (layer?.Panel?.Visibility == Visibility.Visible)
                    {
                        newItems.Add(item);
                    }
                }
            }

            return newItems;
        }

        /// <summary>
        /// Repositions the specified items.
        /// </summary>
        private void RepositionViews(IEnumerable<IMapObject> items)
        {
            // Only called from the queued UI work after its null check of m_mapCanvas, so only the
            // engine is checked here.
            if (m_mapCanvas.MapEngine != null)
            {
                var views = new List<IMapObjectView>(items.Count());
                foreach (var item in items)
                {
                    if (m_views.TryGetValue(item.Guid, out var view))
                    {
                        views.Add(view);
                    }
                }

                m_mapCanvas.Reposition(views, false);
            }
        }

        /// <summary>
        /// Helper method to set items currently in view to visible.
        /// </summary>
        private bool ShowViewAreaItems(IEnumerable<IMapObject> items, Action<IMapObjectView, IMapObject> showViewsAction, IEnumerable<IMapObject> clusterItems)
        {
            // Returns whether any view became visible; the caller in this class ignores the
            // result.
            bool somethingHasBecomeVisible = false;

            var clusterItemsHashSet = new HashSet<IMapObject>(clusterItems);
            items.ForEach(x =>
            {
                if (m_views.TryGetValue(x.Guid, out var view))
                {
                    // Coming back unclustered clears the flag and ClusterId, so a view leaving a
                    // cluster can be shown again.
                    if (clusterItemsHashSet.Contains(x))
                    {
                        view.IsClustered = false;
                        if (view.MapObject != null)
                        {
                            view.MapObject.ClusterId = Guid.Empty;
                        }
                    }

                    if (!view.IsClustered)
                    {
                        // showViewsAction fires only on a hidden-to-shown change inside the view
                        // area; ApplyVisibility runs for every unclustered view either way.
                        if (view.InViewArea && view.Visibility != Visibility.Visible)
                        {
                            somethingHasBecomeVisible = true;
                            showViewsAction.Invoke(view, x);
                        }

                        view.ApplyVisibility();
                    }
                }
            });

            return somethingHasBecomeVisible;
        }

        /// <summary>
        /// Clears the data from the optimizer.
        /// </summary>
        protected override void OnDispose()
        {
            // With the canvas gone, Dispatcher becomes null, and both new calls and queued UI work
            // return early.
            m_mapCanvas = null;
            base.OnDispose();
        }
    }
}
