using Lantedor.Epsilon.Common.Interfaces.Monitors;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.SharedComponents;
using Lantedor.Geometry;
using Lantedor.Mapping;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Mapping.Layers;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Common.Interfaces.MappingEngine;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Threading.Tasks;
using Lantedor.Workspace.SharedComponents;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace Lantedor.Platform.Windows.Controls.Maps
{
    public abstract class MappingEngineBase : SharedComponent, IMappingEngine
    {
        #region Public Events

        public event EventHandler<EventArgs> MapLoaded;

        /// <summary>
        /// An event fired when a region is added
        /// </summary>
        public event EventHandler<RegionsEventArgs> RegionAdded;

        /// <summary>
        /// An event fired when a region is removed
        /// </summary>
        public event EventHandler<RegionsEventArgs> RegionRemoved;

        /// <summary>
        /// An event fired when a region is selected
        /// </summary>
        public event EventHandler<RegionsEventArgs> RegionSelected;

        /// <summary>
        /// An event fired when a tile is closed
        /// </summary>
        public event EventHandler TileClosed;

        /// <summary>
        /// An event fired when a tile is opened
        /// </summary>
        public event EventHandler<ITileContent> TileOpened;
        #endregion

        /// <summary>
        /// Center dependency property
        /// </summary>
        public static readonly DependencyProperty CenterProperty =
            DependencyProperty.Register("Center", typeof(Coordinate), typeof(MappingEngineBase),
                   new PropertyMetadata(Coordinate.Empty, OnPropertyCenterChanged));

        /// <summary>
        /// Layout dependency property
        /// </summary>
        public static readonly DependencyProperty LayoutProperty =
            DependencyProperty.Register("Layout", typeof(IMappingPage), typeof(MappingEngineBase),
                   new PropertyMetadata(null, OnPropertyLayoutChanged));

        /// <summary>
        /// Zoom dependency property
        /// </summary>
        public static readonly DependencyProperty ZoomProperty =
            DependencyProperty.Register("Zoom", typeof(double), typeof(MappingEngineBase),
                   new PropertyMetadata(1.0, OnPropertyZoomChanged));

        #region Members
        protected readonly Dictionary<DataRow, IList<IMapObject>> m_items;

        protected MapControl m_map;
        private bool m_isMapReady;
        private bool m_isRestoringLocation;
        private bool m_isMonitoring;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the center point of the map
        /// </summary>
        public Coordinate Center
        {
            get { return (Coordinate)GetValue(CenterProperty); }
            set { SetValue(CenterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the map control
        /// </summary>
        public MapControl Map
        {
            get { return m_map; }
        }

        /// <summary>
        /// Gets or sets if the map is editing map objects, events, regions or none.
        /// </summary>
        public bool IsEditing
        {
            get
            {
                bool result = false;
                if (m_map != null)
                {
                    result = m_map.IsInEditMode;
                }
                return result;
            }
            set
            {
                if (m_map != null)
                {
                    m_map.IsInEditMode = value;
                    m_map.UpdateLayersZIndex(value);
                }
            }
        }

        public bool IsMonitoring
        {
            get
            {
                return m_isMonitoring;
            }
            set
            {
                // IsMonitoringChanged runs only when the value actually changes.
                if (value != m_isMonitoring)
                {
                    m_isMonitoring = value;
                    IsMonitoringChanged();
                }
            }
        }

        /// <summary>Gets whether the map is loaded and visible</summary>
        public bool IsMapLoaded => m_isMapReady;

        /// <summary>
        /// Gets the current map engine in use
        /// </summary>
        public virtual IMapEngine MapEngine => m_map.MapEngine;

        /// <summary>
        /// Gets or sets the page that should be used to restore the map (Center and Zoom) and the map events (added to maps, removed from map, selected on map)
        /// </summary>
        public IMappingPage Layout
        {
            get { return (IMappingPage)GetValue(LayoutProperty); }
            set { SetValue(LayoutProperty, value); }
        }

        /// <inheritdoc/>
        public sealed override Guid Type => SharedComponents.MappingEngine;

        /// <summary>
        /// Gets whether the map control should enable the clustering
        /// </summary>
        /// <remarks>
        /// Ignored if the mapping engine does not have a vector map control
        /// </remarks>
        public virtual bool ClusteringEnabled { get; set; }

        /// <summary>
        /// Gets a reference to the map host interface that allows to perform fast actions.
        /// </summary>
        /// <returns>
        /// A reference to the map host interface that allows to perform fast actions or null is the mapping engine cannot provide a map host
        /// </returns>
        public virtual IMapHost MapHost
        {
            get { return null; }
        }

        /// <summary>
        /// Gets zoom value of the map
        /// </summary>
        public double Zoom
        {
            get { return (double)GetValue(ZoomProperty); }
            set { SetValue(ZoomProperty, value); }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the MappingEngineBase class
        /// </summary>
        /// <param name="monitor">The monitor data store.</param>
        public MappingEngineBase(IMonitor monitor)
            : base(monitor)
        {
            // DataRowComparer.Default compares rows by reference, so two rows that hold equal
            // values are still separate keys.
            m_items = new Dictionary<DataRow, IList<IMapObject>>(DataRowComparer.Default);
        }

        /// <summary>
        /// The map region handlers are detached before the map is disposed, so no region events
        /// reach this component from then on.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_map != null)
                {
                    UnsubscribeMapEvents();
                    m_map.Dispose();
                }
            }
            // Called after this class's own cleanup, so the map is disposed before base cleanup
            // runs.
            base.Dispose(disposing);
        }

        #region Property Changed Handlers

        private static void OnPropertyCenterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MappingEngineBase owner = d as MappingEngineBase;
            if (owner != null)
            {
                owner.OnCenterChanged();
            }
        }

        private static void OnPropertyLayoutChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MappingEngineBase owner = d as MappingEngineBase;
            if (owner != null)
            {
                // Order matters: handlers are detached from the old page before OnLayoutChanged
                // clears and rebuilds items, and attached to the new page only afterwards, so no
                // collection change from either page lands during the rebuild.
                owner.UnsubscribeLayout(e.OldValue as IEventPage);
                owner.OnLayoutChanged();
                owner.SubscribeLayout(e.NewValue as IEventPage);
            }
        }

        private static void OnPropertyZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MappingEngineBase owner = d as MappingEngineBase;
            if (owner != null)
            {
                owner.OnZoomChanged();
            }
        }
        #endregion


        #region Event Handlers

        protected virtual void OnLayoutChanged()
        {
            // Items are keyed by DataRow and belong to the previous page, so the map is emptied
            // before rows from the new page are restored.
            ClearItems();
            // Not awaited: the location restore below runs at once, while map objects are built
            // and added later as each BuildItemsAsync call completes.
            RestoreEventsAsync().FireAndForget();
            RestoreLocation();
        }

        protected virtual void OnTileClosed(object sender, EventArgs eventArgs)
        {
            TileClosed?.Invoke(sender, eventArgs);
        }

        protected virtual void OnTileOpened(object sender, ITileContent tileContent)
        {
            TileOpened?.Invoke(sender, tileContent);
        }

        private void OnCenterChanged()
        {
            if (Layout != null)
            {
                Layout.Center = Center;
            }
        }

        protected void MapItemsToRow(DataRow row, IList<IMapObject> items)
        {
            // Rows that are deleted or detached are never stored, so m_items only holds live rows
            // of the current page.
            if (!IsValidRow(row))
            {
                // In this case, the row has been detached or deleted and we should not add it into this collection or else we'll
                // cause a memory leak that will never be reclaimed since the row in the other collection will have removed by the time we print.
                return;
            }

            // A row that is already mapped has its list of map objects replaced rather than added
            // to.
            if (!m_items.ContainsKey(row))
            {
                m_items.Add(row, items);
            }
            else
            {
                m_items[row] = items;
            }
        }

        /// <summary>
        /// async void because it is a collection-changed handler; an exception thrown after an
        /// await is not returned to the caller.
        /// </summary>
        private async void OnLayoutEventsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Layout is IReportPage reportPage && !reportPage.RequiresMappingEngine)
            {
                // This report doesn't requires the mapping engine since there is no map object from it
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var mapObjects = new List<IMapObject>(e.NewItems.Count);
                    // Rows that are invalid, or that yield no items, are skipped and add nothing
                    // to the map.
                    foreach (DataRow row in e.NewItems)
                    {
                        if (!IsValidRow(row))
                        {
                            continue;
                        }

                        FieldsCollection fields = new FieldsCollection(row);
                        // The row is checked again after the await because it may have been
                        // deleted or detached while the items were being built.
                        if (await BuildItemsAsync(fields) is { } items && items.Any() && IsValidRow(row))
                        {
                            MapItemsToRow(row, items);
                            mapObjects.AddRange(items);
                        }
                    }

                    // The batch is sent to the map once, after every row has been built, and the
                    // returned task is not awaited.
                    AddItemsOnMap(mapObjects).FireAndForget();
                    break;
                case NotifyCollectionChangedAction.Remove:
                    var events = new List<DataRow>();
                    foreach (DataRow row in e.OldItems)
                    {
                        events.Add(row);
                    }
                    RemoveItemsFromMap(events);
                    break;
                // A reset removes only objects flagged as events; the rest stay on the map and in
                // m_items.
                case NotifyCollectionChangedAction.Reset:
                    RemoveAllItems(true);
                    break;
            }
        }

        protected virtual void OnMapLoaded()
        {
            m_isMapReady = true;

            MapLoaded?.Invoke(this, EventArgs.Empty);

            // Only selected rows that already have items in m_items add coordinates, so selections
            // that are not yet built leave the view as it is.
            var list = GetSelectedEventCoordinates();
            if (list != null && m_map != null && list.Count > 0)
            {
                // One point is centered on; two or more are fitted into the view.
                if (list.Count == 1)
                {
                    m_map.ForceCenter(list[0]);
                }
                else
                {
                    m_map.OptimizeMapView(list);
                }

                // The new view is written to the page so that the RestoreLocation call below reads
                // back this view instead of an older stored one.
                if (Layout != null)
                {
                    Layout.Center = m_map.MapEngine.GetCenter();
                    Layout.Zoom = m_map.MapEngine.GetZoomLevel();
                }
            }

            RestoreLocation();
            InvalidateVisual();
        }


        private void OnMapRegionAdded(object sender, RegionsEventArgs e)
        {
            OnMapRegionAdded(e);
            // Raise RegionAdded to external parties
            RegionAdded?.Invoke(this, e);
        }

        protected virtual void OnMapRegionAdded(RegionsEventArgs sender)
        {
        }

        private void OnMapRegionModified(object sender, RegionsEventArgs e)
        {
            // Raise RegionSelected to external parties
            RegionSelected?.Invoke(this, e);
        }

        private void OnMapRegionRemoved(object sender, RegionsEventArgs e)
        {
            // Raise RegionRemoved to external parties
            RegionRemoved?.Invoke(this, e);
        }

        protected virtual void OnMapViewChanged()
        {
            // View changes that arrive before OnMapLoaded are ignored, so the map's startup view
            // never overwrites the page's stored location.
            if (!m_isMapReady)
            {
                return;
            }

            // This local is set to RoadsNavigation, so the two imagery-style comparisons below are
            // always true as written.
            MapStyle? styleToIgnore = MapStyle.RoadsNavigation;

            if (m_map != null && !m_isRestoringLocation && styleToIgnore != MapStyle.ESRI_WorldImageryWithLabels && styleToIgnore != MapStyle.ESRI_WorldImagery)
            {
                // We should set the map center only if we are not restoring location.
                Center = m_map.MapEngine.GetCenter();
                // The zoom level is cut to a whole number before it is stored, so a level of 12.7
                // is saved as 12.
                Zoom = (int)m_map.MapEngine.GetZoomLevel();
            }
        }

        protected virtual void OnSelectedEventsCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
        }

        protected virtual void OnSelectedEventsModified()
        {
            OptimizeMapViewOnSelectedItems();
        }

        protected void OptimizeMapViewOnSelectedItems()
        {
            var list = GetSelectedEventCoordinates();
            if (list != null)
            {
                // An empty list is passed to OptimizeMap; null means the layout is not an event
                // page, and nothing happens.
                if (list.Count == 1)
                {
                    SetCenter(list[0]);
                }
                else
                {
                    OptimizeMap(list);
                }
            }
        }

        private void OnSelectedEventsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnSelectedEventsCollectionChanged(e);
        }

        private void OnSelectedEventsModified(object sender, EventArgs e)
        {
            OnSelectedEventsModified();
        }

        private void OnZoomChanged()
        {
            if (Layout != null)
            {
                Layout.Zoom = Zoom;
            }
        }
        #endregion


        #region Public methods

        public override void Disconnect()
        {
            // Monitoring is turned off before the base class disconnects.
            IsMonitoring = false;
            base.Disconnect();
        }

        /// <summary>
        /// Adds a layer to the map
        /// </summary>
        /// <param name="layer">The layer to add</param>
        public virtual void AddLayer(IMapLayer layer)
        {
            if (m_map != null)
            {
                ((LayerManager)m_map.LayersManager).AddLayer(layer, layer.Id, layer.DisplayName);
            }
        }

        /// <summary>
        /// Removes a map layer
        /// </summary>
        /// <param name="layer">The layer to remove</param>
        public virtual void RemoveLayer(IMapLayer layer)
        {
            if (m_map != null)
            {
                ((LayerManager)m_map.LayersManager).RemoveLayer(layer.Id);
            }
        }

        /// <summary>
        /// Adds a polygonal region to the map
        /// </summary>
        /// <param name="regionGuid">The polygon ID to add</param>
        /// <param name="polygon">The polygon to add</param>
        public void AddRegion(Guid regionGuid, IPolygon polygon)
        {
            m_map?.AddRegion(regionGuid, polygon);
        }

        /// <summary>
        /// Clear all selected regions
        /// </summary>
        public void ClearSelectedRegions()
        {
            m_map?.ClearSelectedRegions();
        }

        /// <summary>
        /// Returns a screenshot of the maps with all the map objects on it.
        /// </summary>
        /// <returns>A bitmap source representing the screenshot. Null otherwise.</returns>
        public BitmapSource GetScreenshot()
        {
            return m_map?.GetScreenshot();
        }

        /// <summary>
        /// Hides the regions
        /// </summary>
        public void HideRegions()
        {
            m_map?.HideRegions();
        }

        /// <summary>
        /// Hides map legend
        /// </summary>
        public void HideLegend()
        {
            m_map?.HideLegend();
        }

        /// <summary>
        /// Shows map legend
        /// </summary>
        public void ShowLegend()
        {
            m_map?.ShowLegend();
        }

        /// <summary>
        /// Optimize the map to include all events
        /// </summary>
        public void OptimizeMap()
        {
            m_map?.OptimizeMap();
        }

        /// <summary>
        /// Optimize the map to include the coordinates
        /// </summary>
        /// <param name="coordinates">The list of coordinates</param>
        public void OptimizeMap(List<Coordinate> coordinates)
        {
            m_map?.OptimizeMap(coordinates);
        }

        /// <summary>
        /// Remove all map objects
        /// </summary>
        /// <param name="isEvent"> True if it is an event, false if it is a MapObject.</param>
        public virtual void RemoveAllItems(bool isEvent)
        {
            //Make a copy of the map items keys to avoid exception Collection was modified 
            var mapItemsKey = new DataRow[m_items.Count];
            m_items.Keys.CopyTo(mapItemsKey, 0);
            foreach (DataRow row in mapItemsKey)
            {
                if (!IsValidRow(row))
                {
                    continue;
                }

                if (!m_items.TryGetValue(row, out var items))
                {
                    continue;
                }

                // A row is dropped from m_items when any of its objects matches isEvent, even if
                // other objects of that row were not removed from the map.
                bool remove = false;

                // With no map control, nothing is removed and m_items stays unchanged.
                if (m_map != null)
                {
                    foreach (var o in items)
                    {
                        if (o is Lantedor.Synergis.Common.Interfaces.Mapping.IMapObject mapObject && mapObject.IsEvent == isEvent)
                        {
                            remove = true;
                            m_map.Remove(mapObject);
                        }
                    }
                }

                if (remove)
                {
                    m_items.Remove(row);
                }
            }
        }

        /// <summary>
        /// Remove a list of map objects
        /// </summary>
        /// <param name="list">The list of map objects to remove</param>
        public void RemoveItemsFromMap(IList<DataRow> list)
        {
            foreach (DataRow row in list)
            {
                if (IsValidRow(row) && m_items.TryGetValue(row, out var items))
                {
                    // The entry is removed before its map objects, so a row listed twice is
                    // handled only once.
                    m_items.Remove(row);
                    RemoveItemsFromMap(items);
                }
            }
        }

        /// <summary>
        /// Removes a polygonal region from the map
        /// </summary>
        /// <param name="regionGuid">The region ID of the polygon to remove</param>
        public void RemoveRegion(Guid regionGuid)
        {
            m_map?.RemoveRegion(regionGuid);
        }

        /// <summary>
        /// Selects a polygonal region on the map
        /// </summary>
        /// <param name="regionGuid">The region ID of the polygon to select</param>
        public void SelectRegion(Guid regionGuid)
        {
            m_map?.SelectRegion(regionGuid);
        }

        /// <summary>
        /// Set center of Map
        /// </summary>
        /// <param name="coordinate">The coordinate to be center</param>
        public void SetCenter(Coordinate coordinate)
        {
            // An empty coordinate is ignored so the map is never centered on it.
            if (m_map != null && !coordinate.IsEmpty)
            {
                m_map.SetCenter(coordinate);
            }
        }


        /// <summary>
        /// Set where the map comes from
        /// </summary>
        /// <param name="mapType">The type of map</param>
        public virtual void SetMapEngine(MappingType mapType)
        {
            // Unsupported unless a subclass overrides it.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Shows the regions
        /// </summary>
        public void ShowRegions()
        {
            m_map?.ShowRegions();
        }

        protected virtual IList<IMapObjectView> BuildViews(IList<IMapObject> mapObjects)
        {
            List<IMapObjectView> result = new List<IMapObjectView>(mapObjects.Count);
            foreach (var item in mapObjects)
            {
                if (item is IMapObjectView newItem)
                {
                    result.Add(newItem);
                }
            }

            return result;
        }

        protected virtual void ClearItems()
        {
            m_items.Clear();
        }


        protected override void Create()
        {
            // With no Source, the binding reads ActivePage from the DataContext; each new value
            // goes through OnPropertyLayoutChanged, which moves the subscriptions.
            Binding binding = new Binding();
            binding.Path = new PropertyPath("ActivePage");
            this.SetBinding(LayoutProperty, binding);

            // m_map is expected to be set by the time Create runs; otherwise no region events are
            // subscribed.
            SubscribeMapEvents();
        }

        protected virtual void RemoveItemsFromMap(IList<IMapObject> items)
        {
            if (m_map == null)
            {
                return;
            }
            foreach (var item in items.OfType<IMapObjectView>())
            {
                m_map.Remove(item);
            }
        }

        protected virtual Task AddItemsOnMap(IList<IMapObject> mapObjects)
        {
            if (mapObjects.Count > 0 && m_map != null)
            {
                var views = new List<IMapObjectView>(mapObjects.Count);
                views.AddRange(mapObjects.OfType<IMapObjectView>());
                m_map.Add(views);
            }
            return TaskEx.CompletedTask;
        }

        /// <summary>
        /// The base implementation returns an empty list, so no rows are mapped until a subclass
        /// overrides it.
        /// </summary>
        public virtual Task<IList<IMapObject>> BuildItemsAsync(FieldsCollection fields)
        {
            return Task.FromResult<IList<IMapObject>>(new List<IMapObject>());
        }

        private List<Coordinate> GetSelectedEventCoordinates()
        {
            if (Layout is IEventPage eventPage)
            {
                List<Coordinate> coordinates = new List<Coordinate>();
                foreach (DataRow row in eventPage.SelectedEvents)
                {
                    // Each map object of a row adds one coordinate, so a row with three objects
                    // adds three points.
                    if (IsValidRow(row) && m_items.TryGetValue(row, out var items))
                    {
                        // There could be multiple events tied to the same row
                        foreach (var i in items)
                        {
                            coordinates.Add(new Coordinate(i.Latitude, i.Longitude));
                        }
                    }
                }

                return coordinates;
            }
            return null;
        }

        protected virtual void IsMonitoringChanged()
        {

        }

        private bool IsValidRow(DataRow row)
        {
            return row != null && row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached;
        }

        protected async Task RestoreEventsAsync()
        {
            // Only an active event page is restored; otherwise the items already on the map stay
            // as they are.
            if (Layout is IEventPage eventPage && eventPage.IsActive)
            {
                // Only objects not flagged as events are removed here; event objects are left on
                // the map, and the new event-row items are then added.
                RemoveAllItems(false);
                var mapObjectPerRow = new List<IMapObject>(eventPage.Events.Count);
                foreach (DataRow row in eventPage.Events)
                {
                    if (!IsValidRow(row))
                    {
                        continue;
                    }

                    FieldsCollection fields = new FieldsCollection(row);
                    // The row is checked again after the await in case it became invalid while its
                    // items were being built.
                    if (await BuildItemsAsync(fields) is { } items && items.Any() && IsValidRow(row))
                    {
                        MapItemsToRow(row, items);
                        mapObjectPerRow.AddRange(items);
                    }
                }

                await AddItemsOnMap(mapObjectPerRow);
            }
        }

        protected virtual void RestoreLocation()
        {
            if (Layout != null)
            {
                try
                {
                    // While this flag is set, OnMapViewChanged leaves Center and Zoom alone, so
                    // view-change callbacks raised by the SetCenter and SetZoomLevel calls below
                    // cannot overwrite the location being restored.
                    m_isRestoringLocation = true;

                    // Assigning Center and Zoom runs their change handlers, which write the same
                    // values back into Layout; the restore reads from the page and ends up holding
                    // the same values.
                    Center = Layout.Center;
                    Zoom = Layout.Zoom;

                    // It is already loaded
                    if (m_map != null)
                    {
                        // With no center stored on the page, the map's initial view supplies both
                        // center and zoom, and those values flow back to the page through the
                        // property change handlers.
                        if (Center == null)
                        {
                            var elevation = m_map.InitializeView();
                            Center = elevation.Center;
                            Zoom = elevation.ZoomLevel;
                        }

                        if (m_map.MapEngine != null && Center != null)
                        {
                            m_map.MapEngine.SetCenter(Center);
                            m_map.MapEngine.SetZoomLevel(Zoom);
                        }
                    }
                }
                finally
                {
                    m_isRestoringLocation = false;
                }
            }
        }

        protected virtual void SubscribeLayout(IEventPage page)
        {
            if (page != null)
            {
                page.Events.CollectionChanged += OnLayoutEventsCollectionChanged;
                page.SelectedEvents.CollectionChanged += OnSelectedEventsCollectionChanged;
                page.SelectedEvents.Modified += OnSelectedEventsModified;
            }
        }

        protected void SubscribeMapEvents()
        {
            if (m_map != null)
            {
                m_map.RegionAdded += OnMapRegionAdded;
                m_map.RegionModified += OnMapRegionModified;
                m_map.RegionRemoved += OnMapRegionRemoved;
            }
        }

        protected virtual void UnsubscribeLayout(IEventPage page)
        {
            // A disposed page is skipped, so handlers attached to it are not detached.
            if (page != null && !page.IsDisposed)
            {
                page.Events.CollectionChanged -= OnLayoutEventsCollectionChanged;
                page.SelectedEvents.CollectionChanged -= OnSelectedEventsCollectionChanged;
                page.SelectedEvents.Modified -= OnSelectedEventsModified;
            }
        }

        protected void UnsubscribeMapEvents()
        {
            if (m_map != null)
            {
                m_map.RegionAdded -= OnMapRegionAdded;
                m_map.RegionModified -= OnMapRegionModified;
                m_map.RegionRemoved -= OnMapRegionRemoved;
            }
        }

        #endregion

        /// <summary>
        /// Where the engine ranks among the mapping engines of a monitor; the highest is used.
        /// </summary>
        public abstract int Priority { get; }
    }
}
