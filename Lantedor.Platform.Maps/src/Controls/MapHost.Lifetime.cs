using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using Lantedor.Diagnostics.Logging;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Items;
using Lantedor.Platform.Maps.Logic.Cluster;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// The state the map host keeps about the map shown, its construction and its release.
    /// </summary>
    public partial class MapHost
    {
        #region Map state fields

        /// <summary>The map objects of the map shown, by id.</summary>
        private readonly ConcurrentDictionary<Guid, IMapObject> m_mapObjects = new ConcurrentDictionary<Guid, IMapObject>();

        /// <summary>The map objects given by the map itself (not by a query); locked while changed.</summary>
        private readonly List<IMapObject> m_staticMapObjects = new List<IMapObject>();

        /// <summary>Map objects waiting to be added once the map engine is loaded.</summary>
        private readonly List<IMapObject> m_mapObjectsToAdd = new List<IMapObject>();

        /// <summary>Map objects waiting to be removed by the remove timer.</summary>
        private readonly List<IMapObject> m_mapObjectsToRemove = new List<IMapObject>();

        /// <summary>The views shown, by the id of their map object.</summary>
        private readonly ConcurrentDictionary<Guid, IMapObjectView> m_views = new ConcurrentDictionary<Guid, IMapObjectView>();

        /// <summary>The views that block fields of view (walls).</summary>
        private readonly List<IFieldOfViewBlockingItem> m_blockingViews = new List<IFieldOfViewBlockingItem>();

        /// <summary>The layers built by each layer builder, by the builder's id.</summary>
        private readonly ConcurrentDictionary<Guid, IList<IMapLayer>> m_layers = new ConcurrentDictionary<Guid, IList<IMapLayer>>();

        /// <summary>The views selected; locked while changed.</summary>
        private readonly List<IMapObjectView> m_currentlySelected = new List<IMapObjectView>();

        /// <summary>The tiles open on views, by the view's unique id.</summary>
        private readonly ConcurrentDictionary<Guid, ITileState> m_currentlyMonitoring = new ConcurrentDictionary<Guid, ITileState>();

        /// <summary>The views whose events the user hid.</summary>
        private readonly List<IMapObjectView> m_hiddenEventsItems = new List<IMapObjectView>();

        /// <summary>The map items currently showing their name as a notification.</summary>
        private readonly List<MapItem> m_currentlyDisplayingNameNotifications = new List<MapItem>();

        /// <summary>Measures the time the items take to refresh (shown by the diagnostic view).</summary>
        private readonly Stopwatch m_calculateItemTime = new Stopwatch();

        /// <summary>The delay before clustered items are invalidated after an addition; zero when clustering is not delayed.</summary>
        private TimeSpan m_invalidateClusteredItemsDelay = s_defaultInvalidateClusteredItemsDelay;

        /// <summary>The delay used when the map objects are invalidated without a given delay.</summary>
        private TimeSpan m_invalidateDelay = TimeSpan.Zero;

        /// <summary>The size of the view area around a map item, as a multiple of the item's size.</summary>
        private double m_viewAreaZoomRatio = 1d;

        /// <summary>When the map was last dragged; clicks right after a drag are ignored.</summary>
        private DateTime m_lastDrag = DateTime.MinValue;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MapHost"/> class.
        /// </summary>
        public MapHost()
        {
            m_logger = GlobalLogManager.CreateInstanceLogger(this);

            InitializeComponent();

            m_floorControl = new Floors.MapFloorControl();
            m_floorControlPresenter.Content = m_floorControl;

            m_mapItemsDisplayOptimizer = new MapItemsDisplayOptimizer(m_geographicMapCanvas, m_views, this);
        }

        /// <summary>
        /// Closes the map shown and releases the map control, the timers and every subscription.
        /// </summary>
        public void Dispose()
        {
            if (m_disposed)
            {
                return;
            }

            m_disposed = true;

            m_queryCancellationTokenSource?.Cancel();

            if (m_timer != null)
            {
                m_timer.Stop();
                m_timer.Tick -= OnTimerTick;
            }

            m_removeTimer?.Stop();
            m_invalidateTimer?.Stop();
            m_layerIsDislayedChangedTimer?.Stop();

            StopMonitoring();

            if (m_mapObjectBuilderService != null)
            {
                m_mapObjectBuilderService.Invalidated -= OnMapObjectBuilderServiceInvalidated;
            }

            if (m_floorControl != null)
            {
                m_floorControl.ChangeFloorRequested -= OnFloorControlChangeFloorRequested;
            }

            UnsubscribeProxy();
            UnsubscribeBubbleManager();
            UnsubscribeLayersManager();
            UnsubscribeMapEngine();

            CloseCurrentMap();

            UnsubscribeMapControl();
            m_geographicMapCanvas?.Dispose();
        }
    }
}
