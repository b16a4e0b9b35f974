/*
 * Keeps a designer's list of region polygons in step with a map control. Polygons come in through
 * SetPolygons or the KML import command. They are stored as nested Polygon copies in both an
 * ordered list and a Guid-keyed dictionary, and are drawn on the map once the map raises
 * MapLoaded. Region edits made on the map come back through the map's region events, which update
 * the list and dictionary and are re-raised as Added, Modified and Removed. Initialize loads the
 * map from the user's default map, falling back to a system default, and wires the surface editor
 * and designer tools. The nested Polygon is a coordinate collection that drops coordinates it
 * already contains and provides corner, center, serialization and Wkt helpers.
 */
using Lantedor.Diagnostics;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Kml;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Platform.Windows.Controls.ToolbarItems;
using Lantedor.Platform.Windows.Controls.Tools;
using Lantedor.Platform.Windows.Controls.Tools.Categories;
using Lantedor.Platform.Windows.Controls.Tools.SurfaceEditor;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Mapping;
using Lantedor.Synergis.Common.Interfaces.MappingEngine;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Controls.SurfaceEditor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Wkt = Lantedor.Mapping.Wkt;

namespace Lantedor.Platform.Maps.Controls
{
    using Designer = Lantedor.Platform.Windows.Controls.Designer;
    using KmlHelper = Lantedor.Platform.Maps.Helpers.KmlHelper;
    using MapAreaBrowserItem = Lantedor.Platform.Windows.Controls.EntityBrowserMapView.MapAreaBrowserItem;
    public partial class RegionsDesigner : Designer
    {
        #region Constructor
        /// <summary>
        /// Static routed commands shared by every designer instance; the name and the text are the
        /// same bare identifier.
        /// </summary>
        public static RoutedUICommand ImportKmlCommand = new RoutedUICommand("ImportKmlCommand", "ImportKmlCommand", typeof(RegionsDesigner));
        public static RoutedUICommand ExportKmlCommand = new RoutedUICommand("ExportKmlCommand", "ExportKmlCommand", typeof(RegionsDesigner));
        public static RoutedUICommand SelectMapCommand = new RoutedUICommand("SelectMapCommand", "SelectMapCommand", typeof(RegionsDesigner));
        
        /// <summary>
        /// Guid lookup over the same polygons as m_polygons. DrawPolygons rebuilds it from the
        /// list, and until then ModifyPolygon leaves the original instance here while the list
        /// holds a new copy.
        /// </summary>
        private readonly Dictionary<Guid, Polygon> m_dicPolygons = new Dictionary<Guid, Polygon>();
        /// <summary>
        /// Ordered store of the designer's polygons. New polygons from SetPolygons and import are
        /// named from its count plus one, and GetPolygons returns them in this order.
        /// </summary>
        private readonly List<Polygon> m_polygons = new List<Polygon>();
        /// <summary>
        /// Default view of the last map loaded by SetCurrentMap; SetViewArea falls back to it when
        /// the polygons give fewer than three points.
        /// </summary>
        private LatLngRectangle? m_defaultViewArea;
        /// <summary>
        /// Set only while DrawPolygons clears and refills the map, so OnMapRegionRemoved ignores
        /// removals that the redraw itself causes.
        /// </summary>
        private bool m_isModifying;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegionsDesigner"/> class.
        /// </summary>
        public RegionsDesigner()
        {
            // Map reads through m_geographicMapCanvas, so subscribing must follow
            // InitializeComponent; if Map is still null here, no map handlers are attached.
            InitializeComponent();
            SubscribeMapEvents();
        }

        #endregion
        
        #region Events
        /// <summary>
        /// Raised with the new Polygon copies, either after a KML import or after the map reports
        /// regions drawn by the user.
        /// </summary>
        public event EventHandler<RegionsEventArgs> Added;

        /// <summary>
        /// Raised with the map's own event arguments, after each reported region has gone through
        /// ModifyPolygon.
        /// </summary>
        public event EventHandler<RegionsEventArgs> Modified;

        /// <summary>
        /// RemovePolygon raises it with the stored polygon; a map-side removal raises it with the
        /// map's arguments.
        /// </summary>
        public event EventHandler<RegionsEventArgs> Removed;

        #endregion
        
        #region Public properties

        /// <summary>
        /// Defaults to false through its property metadata.
        /// </summary>
        public bool AreCirclesSupported
        {
            get => (bool) GetValue(AreCirclesSupportedProperty);
            set => SetValue(AreCirclesSupportedProperty, value);
        }

        public static readonly DependencyProperty AreCirclesSupportedProperty =
            DependencyProperty.Register(nameof(AreCirclesSupported), typeof(bool), typeof(RegionsDesigner), new PropertyMetadata(false));

        /// <summary>
        /// Forwards to the map's edit mode; it reads false and ignores writes while there is no
        /// map.
        /// </summary>
        public bool IsEditing
        {
            get => Map?.IsInEditMode ?? false;
            set
            {
                if (Map != null)
                {
                    Map.IsInEditMode = value;
                }
            }
        }
        
        /// <summary>
        /// Becomes true in OnMapLoaded; OnDataRefreshed redraws only once it is true.
        /// </summary>
        public bool IsMapEngineLoaded
        {
            get => (bool) GetValue(IsMapEngineLoadedProperty);
            set => SetValue(IsMapEngineLoadedProperty, value);
        }

        public static readonly DependencyProperty IsMapEngineLoadedProperty =
            DependencyProperty.Register(nameof(IsMapEngineLoaded), typeof(bool), typeof(RegionsDesigner), new PropertyMetadata(false));
        
        /// <summary>
        /// Null until the canvas exists; most members below check it before touching the map.
        /// </summary>
        public MapControl Map => m_geographicMapCanvas?.MapControl;

        public GeographicMapCanvas MapCanvas => m_geographicMapCanvas;

        /// <summary>
        /// Located in the map overlay during Initialize; null if the overlay has no such child.
        /// </summary>
        public MapSurfaceEditor MapSurfaceEditor
        {
            get => (MapSurfaceEditor) GetValue(MapSurfaceEditorProperty);
            set => SetValue(MapSurfaceEditorProperty, value);
        }
        
        public static readonly DependencyProperty MapSurfaceEditorProperty =
            DependencyProperty.Register(nameof(MapSurfaceEditor), typeof(MapSurfaceEditor), typeof(RegionsDesigner), new PropertyMetadata(null));

        /// <summary>
        /// Set from map selection events; it is null when the selected id matches no stored
        /// polygon.
        /// </summary>
        public IPolygon SelectedPolygon
        {
            get => (IPolygon) GetValue(SelectedPolygonProperty);
            set => SetValue(SelectedPolygonProperty, value);
        }

        public static readonly DependencyProperty SelectedPolygonProperty =
            DependencyProperty.Register(nameof(SelectedPolygon), typeof(IPolygon), typeof(RegionsDesigner));
        #endregion
        
        #region Public methods

        /// <summary>
        /// Gets the polygons.
        /// </summary>
        /// <returns></returns>
        public IList<Wkt.Polygon> GetPolygons()
        {
            // Converts each stored polygon with ToWkt, in list order, and skips any null result.
            // An empty designer yields an empty list.
            var polygons = new List<Wkt.Polygon>();

            foreach (var polygon in m_polygons)
            {
                var p = polygon.ToWkt();
                if (p != null)
                {
                    polygons.Add(p);
                }
            }
            return polygons;
        }

        /// <summary>
        /// Returns false and changes nothing for an unknown id. Otherwise it drops the polygon from
        /// the list and dictionary, removes it from the map (which must exist here), and raises
        /// Removed with the stored instance.
        /// </summary>
        public bool RemovePolygon(Guid id)
        {
            if (m_dicPolygons.TryGetValue(id, out var p))
            {
                m_polygons.RemoveAll(item => item.UniqueId == id);
                m_dicPolygons.Remove(id);
                Map.RemoveRegion(id);
                Removed?.Invoke(this, new RegionsEventArgs(p));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the polygons.
        /// </summary>
        /// <param name="polygons"></param>
        public void SetPolygons(IEnumerable<Wkt.Polygon> polygons)
        {
            // A null sequence is ignored; adding here does not draw, since drawing happens in
            // DrawPolygons after the map loads or data refreshes.
            if (polygons == null) return;

            foreach (var polygon in polygons)
            {
                // Each polygon is named after the running count, so with two stored polygons the
                // next one becomes "3". The Wkt constructor gives it a fresh Guid.
                var poly = new Polygon(polygon) {Name = (m_polygons.Count + 1).ToString()};
                if (!m_dicPolygons.ContainsKey(poly.UniqueId))
                {
                    m_dicPolygons.Add(poly.UniqueId, poly);
                    m_polygons.Add(poly);
                }
            }
        }
        #endregion
        #region Protected methods
        protected override void Initialize()
        {
            // Points the canvas at the workspace before any map is loaded into it.
            m_geographicMapCanvas?.Initialize(Workspace);
            m_geographicMapCanvas.IsScaleVisible = false;
            var proxy = Workspace.Proxy;
            if (proxy != null)
            {
                // Starts from the current user's default map id; SetCurrentMap resolves it and may
                // fall back to a system map.
                var mapBOGuid = proxy.EntityManager.CurrentUser.DefaultMapId;

                var map = SetCurrentMap(mapBOGuid, proxy);

                // The map selector starts on the map that was actually loaded, or on null when
                // none could be loaded.
                m_comboMapSelectorToolbarItem.Initialize(m_comboMapSelector, Workspace, map?.EntityGuid);
            }

            // MapSurfaceEditor
            if (Map != null)
            {
                // Surface editor defaults below apply only when the overlay contains an editor:
                // editable, 0.7 opacity, green fill, blue stroke 3 wide.
                MapSurfaceEditor = Map.Overlay.FindFirstVisualChildOfType<MapSurfaceEditor>();
                // Set default surface editor values
                if (MapSurfaceEditor != null)
                {
                    MapSurfaceEditor.IsEditable = true;
                    const double defaultOpacity = 0.7;

                    MapSurfaceEditor.ItemOpacity = defaultOpacity;
                    MapSurfaceEditor.FillColor = Colors.Green;
                    MapSurfaceEditor.StrokeColor = Colors.Blue;
                    MapSurfaceEditor.StrokeThickness = 3;
                }
                // The delete toolbar item and every designer tool receive the same editor, which
                // may be null.
                m_deleteToolbarItem?.Initialize(MapSurfaceEditor);
                // Init designer tools
                foreach (var designerToolCategory in ToolCategories)
                {
                    foreach (var designerTool in designerToolCategory.Tools)
                    {
                        designerTool.Initialize(Workspace, this, MapSurfaceEditor);
                    }
                }
            }
            // Leaves the designer on the selection tool after setup.
            ResetToSelectionTool();
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Resolves the id as an IBOSupportMaps entity first and uses its Map; if that entity isn't
        /// found, the id is taken as a map id. A map that is not geo-localized is dropped with a
        /// warning, then the system default map is tried. When a map results, it is loaded into the
        /// canvas with the polygon tool and its default view is kept. It returns null without
        /// touching the canvas or m_defaultViewArea when nothing is found.
        /// </summary>
        private IBOMap SetCurrentMap(Guid mapGuid, IDatastoreProxy proxy)
        {
            IBOMap map = null;
            var supportMaps = proxy.EntityManager.GetEntity<IBOSupportMaps>(mapGuid);
            map = proxy.EntityManager.GetEntity<IBOMap>(supportMaps?.Map ?? mapGuid);

            if (map != null && !map.GeoLocalized)
            {
                map = null;
                EmoMessageBox.Show(TLanguage.GetString(18707), TLanguage.GetString(18708), TLanguage.GetString(25), EmoMessageBoxImage.Warning);
            }
            if (map == null)
            {
                var mapId = MapsHelper.GetDefaultSystemMap(proxy);
                // Guid.Empty means there is no system default map, so map stays null.
                if (mapId != Guid.Empty)
                {
                    map = proxy.EntityManager.GetEntity<IBOMap>(mapId);
                }
            }

            if (map != null)
            {
                if (m_geographicMapCanvas != null)
                {
                    m_geographicMapCanvas.Load(map);
                    // Loading sets the map tool to the polygon tool; the KML import switches to
                    // that tool temporarily for the same reason.
                    m_geographicMapCanvas.MapControl.MapToolId = MapToolIds.MapPolygonTool;

                    if (m_geographicMapCanvas.MapEngine is
                        IEsriEngine esriEngine)
                    {
                        var defaultId = MapsHelper.GetDefaultRoleMapId(proxy);

                        // The Esri engine's default map is loaded only when this map is the role's
                        // default map.
                        if (map.EntityGuid == defaultId)
                        {
                            esriEngine.LoadDefaultMap();
                        }
                    }
                }

                // Recorded so SetViewArea can return to this view when the polygons give too few
                // points.
                m_defaultViewArea = map.DefaultView.ViewArea;
            }

            return map;
        }
        /// <summary>
        /// Turns edit mode off, then clears any half-drawn region and the selection. It rebuilds
        /// the dictionary from the list and adds each polygon to the map under its Guid. The
        /// try/finally resets m_isModifying even if a map call throws; two list entries sharing a
        /// Guid would make the dictionary Add throw.
        /// </summary>
        private void DrawPolygons()
        {
            IsEditing = false;
            try
            {
                m_isModifying = true;
                if (Map != null)
                {
                    Map.RemoveIncompleteRegion();
                    Map.ClearSelectedRegions();
                    m_dicPolygons.Clear();

                    foreach (var polygon in m_polygons)
                    {
                        m_dicPolygons.Add(polygon.UniqueId, polygon);
                        Map.AddRegion(polygon.UniqueId, polygon);
                    }
                }
            }
            finally
            {
                m_isModifying = false;
            }
        }
        private IPolygon GetSelectedPolygon(Guid selectedPolygonId)
        {
            // Linear search of the list by Guid; returns null when no polygon matches.
            return m_polygons.FirstOrDefault(polygon => polygon.UniqueId == selectedPolygonId);
        }

        /// <summary>
        /// Throws for an id that is not in the dictionary. Otherwise it rebuilds the list without
        /// that id and appends a new Polygon built from the map's version, keeping the stored name
        /// and capacity. The modified polygon therefore moves to the end: [A, B, C] with B modified
        /// becomes [A, C, B']. The incoming polygon object also gets the old name and capacity
        /// written onto it.
        /// </summary>
        private void ModifyPolygon(Guid polygonId, IPolygon polygon)
        {
            // Clone to remove undo operation
            var tempPolygons = new List<Polygon>(m_polygons);

            m_dicPolygons.TryGetValue(polygonId, out var originalPolygon);

            if (originalPolygon == null)
            {
                throw new InvalidOperationException(TLanguage.GetString(9948));
            }

            var finalPolygons = tempPolygons.Where(p => p.UniqueId != polygonId).ToList();

            m_polygons.Clear();

            foreach (var finalPolygon in finalPolygons)
            {
                m_polygons.Add(finalPolygon);
            }

            polygon.Name = originalPolygon.Name;
            polygon.Capacity = originalPolygon.Capacity;
            m_polygons.Add(new Polygon(polygon));
        }

        private void ResetToSelectionTool()
        {
            // Selecting this tool is what OnSelectedToolChanged treats as leaving edit mode.
            SelectedTool = m_selectDesignerTool;
        }

        private void SubscribeMapEvents()
        {
            // Handlers attach only when the map exists; UnSubscribeMapEvents mirrors this list for
            // Dispose.
            if (Map != null)
            {
                Map.MapLoaded += OnMapLoaded;
                Map.RegionAdded += OnMapRegionAdded;
                Map.RegionModified += OnMapRegionModified;
                Map.RegionRemoved += OnMapRegionRemoved;
                Map.RegionSelectionsCleared += OnMapRegionSelectionsCleared;
                Map.RegionSelectionChanged += OnMapRegionSelectionChanged;
            }
        }

        private void UnSubscribeMapEvents()
        {
            if (Map != null)
            {
                Map.MapLoaded -= OnMapLoaded;
                Map.RegionAdded -= OnMapRegionAdded;
                Map.RegionModified -= OnMapRegionModified;
                Map.RegionRemoved -= OnMapRegionRemoved;
                Map.RegionSelectionsCleared -= OnMapRegionSelectionsCleared;
                Map.RegionSelectionChanged -= OnMapRegionSelectionChanged;
            }
        }

        /// <summary>
        /// Gathers every coordinate of every polygon and fits the map to their bounding rectangle
        /// when there are at least three points. A single triangle is enough. Otherwise it uses the
        /// map's recorded default view, and if there is none it leaves the view as is.
        /// </summary>
        private void SetViewArea(IEnumerable<IPolygon> polygons)
        {
            if (Map == null)
            {
                return;
            }
            var pts = new List<Coordinate>();
            foreach (var polygon in polygons)
            {
                foreach (var coordinate in (IEnumerable<XmlCoordinate>) polygon)
                {
                    // Coordinate is built latitude first, then longitude.
                    pts.Add(new Coordinate(coordinate.Latitude, coordinate.Longitude));
                }
            }
            if (pts.Count > 2)
            {
                Map.ViewArea = new LatLngRectangle(pts);
                return;
            }
            if (m_defaultViewArea != null)
            {
                Map.ViewArea = m_defaultViewArea.Value;
                return;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Redraws from the stored list, but only after the map engine has reported that it loaded.
        /// </summary>
        public void OnDataRefreshed(object sender, EventArgs e)
        {
            if (IsMapEngineLoaded)
            {
                DrawPolygons();
            }
        }

        /// <summary>
        /// After a save, the designer goes back to the selection tool.
        /// </summary>
        public void OnStateSaved(object sender, EventArgs e)
        {
            SelectedTool = m_selectDesignerTool;
        }

        /// <summary>
        /// The selection tool clears the surface editor's selections and turns edit mode off; any
        /// other tool turns edit mode on.
        /// </summary>
        protected override void OnSelectedToolChanged()
        {
            base.OnSelectedToolChanged();

            if (SelectedTool.Equals(m_selectDesignerTool))
            {
                MapSurfaceEditor.ClearSelections(false);
                IsEditing = false;
                return;
            }

            IsEditing = true;
        }

        private void OnCommandImportKmlExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (Map == null)
            {
                return;
            }

            // Nothing happens without a map or when the import yields no polygons.
            var polygons = KmlHelper.ExecuteKmlImport();
            if (!polygons.Any())
            {
                return;
            }
            // Backup former selected MapToolId
            var currentToolId = m_geographicMapCanvas.MapControl.MapToolId;
            // The map tool is switched to the polygon tool while regions are added, and the
            // previous tool is put back at the end.
            m_geographicMapCanvas.MapControl.MapToolId = MapToolIds.MapPolygonTool;

            var result = new List<IPolygon>();
            foreach (var polygon in polygons)
            {
                // Named and keyed the same way as in SetPolygons, but each new polygon is also
                // added to the map at once and collected for the event.
                var poly = new Polygon(polygon) {Name = (m_polygons.Count + 1).ToString()};
                if (!m_dicPolygons.ContainsKey(poly.UniqueId))
                {
                    m_dicPolygons.Add(poly.UniqueId, poly);
                    m_polygons.Add(poly);
                    result.Add(poly);
                    Map.AddRegion(poly.UniqueId, poly);
                }
            }
            // Added is raised with the imported polygons, and the view is fitted to them alone
            // rather than to all stored polygons.
            Added?.Invoke(this, new RegionsEventArgs(result));
            SetViewArea(result);
            // Restore
            m_geographicMapCanvas.MapControl.MapToolId = currentToolId;
        }

        private void OnCommandExportKmlExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Exports every stored polygon as KML; any failure, including in the conversion,
                // is shown in a message box instead of propagating.
                KmlHelper.ExecuteKmlExport(m_polygons.Cast<IPolygon>().ExportToKml());
            }
            catch (Exception exception)
            {
                EmoMessageBox.ShowException(exception);
            }
        }

        private void OnCommandSelectMapExecute(object sender, ExecutedRoutedEventArgs e)
        {
            var proxy = Workspace.Proxy;
            if (proxy != null)
            {
                // Only a MapAreaBrowserItem parameter selects a map. Because SetCurrentMap can
                // fall back to another map, the selector is updated when the loaded map differs
                // from the item's map.
                if (e.Parameter is MapAreaBrowserItem item)
                {
                    var livemap = SetCurrentMap(item.Guid, proxy);

                    if (livemap != null && item.Map != livemap.EntityGuid)
                    {
                        m_comboMapSelectorToolbarItem?.ReplaceSelectedMap(livemap.EntityGuid);
                    }
                }
            }
            // Runs even when there is no proxy or parameter, so the designer always returns to the
            // selection tool here.
            ResetToSelectionTool();
        }

        private void OnMapLoaded(object sender, EventArgs e)
        {
            // Marks the engine loaded, fits the view to the stored polygons, and queues
            // DrawPolygons on the dispatcher at Loaded priority instead of drawing inline.
            IsMapEngineLoaded = true;

            SetViewArea(m_polygons);
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(DrawPolygons));
        }

        /// <summary>
        /// Any reported region whose Guid is already stored throws, so the list and dictionary stay
        /// unique; regions copied before the throw remain added. Copies keep the map's Guid, name
        /// and capacity, and no name is assigned here, unlike import.
        /// </summary>
        private void OnMapRegionAdded(object sender, RegionsEventArgs e)
        {
            var result = new List<IPolygon>();
            foreach (var polygon in e.Regions)
            {
                if (m_dicPolygons.ContainsKey(polygon.UniqueId))
                {
                    throw new InvalidOperationException(TLanguage.GetString(10063));
                }

                var p = new Polygon(polygon);
                result.Add(p);
                m_polygons.Add(p);
                m_dicPolygons.Add(p.UniqueId, p);
            }
            ResetToSelectionTool();
            Added?.Invoke(this, new RegionsEventArgs(result));
        }

        private void OnMapRegionModified(object sender, RegionsEventArgs e)
        {
            foreach (var poly in e.Regions)
            {
                // Each region must already be stored, since ModifyPolygon throws for an unknown
                // id.
                ModifyPolygon(poly.UniqueId, poly);
            }

            Modified?.Invoke(this, e);
        }

        private void OnMapRegionRemoved(object sender, RegionsEventArgs e)
        {
            // Removals caused by DrawPolygons clearing the map are ignored.
            if (m_isModifying)
            {
                return;
            }
            // Switches to the selection tool before updating the store. Ids that are not stored
            // are no-ops for both the list and the dictionary.
            SelectedTool = m_selectDesignerTool;
            foreach (var p in e.Regions)
            {
                var identifier = p.UniqueId;
                // Clone to remove undo operation
                var finalPolygons = m_polygons.Where(item => !item.UniqueId.Equals(identifier)).ToList();
                m_polygons.Clear();
                foreach (var finalPolygon in finalPolygons)
                {
                    m_polygons.Add(finalPolygon);
                }
                // remove from designer
                if (m_dicPolygons.ContainsKey(identifier))
                {
                    m_dicPolygons.Remove(identifier);
                }
            }
            Removed?.Invoke(this, e);
        }

        private void OnMapRegionSelectionChanged(object sender, ElementSelectedEventArgs e)
        {
            // Selection is resolved against the list by Guid; an id with no match clears
            // SelectedPolygon.
            var polygon = GetSelectedPolygon(e.SelectedElementUniqueId);
            if (polygon != null)
            {
                var polygonsName = new List<string>();
                foreach (var item in m_polygons)
                {
                    if (item.UniqueId == polygon.UniqueId)
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(item.Name))
                    {
                        polygonsName.Add(item.Name.ToLower());
                    }
                }
                SelectedPolygon = polygon;
            }
            else
            {
                SelectedPolygon = null;
            }
        }

        private void OnMapRegionSelectionsCleared(object sender, EventArgs e)
        {
        }

        #endregion

        #region Disposable

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; 
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        public override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are detached before the canvas is disposed, because Map is reached
                // through the canvas.
                UnSubscribeMapEvents();

                m_geographicMapCanvas?.Dispose();

                m_comboMapSelectorToolbarItem?.Dispose();
            }

            base.Dispose(disposing);
        }

        ~RegionsDesigner()
        {
            // A finalizer call passes false, so only the base cleanup runs, without touching map
            // events or child controls.
            Dispose(false);
            MemoryProfiler.RemoveInstance(this);
        }

        #endregion

        /// <summary>
        /// Polygon define the largest portion of a surface desgined by a coordinates list.
        /// </summary>
        internal sealed class Polygon : Collection<XmlCoordinate>, IPolygon
        {
            /// <summary>
            /// Name backing field; the setter calls OnModified only when the value actually
            /// changes.
            /// </summary>
            private string m_name;

            /// <summary>
            /// Set by every constructor: a fresh Guid, or the source's Guid in the copy
            /// constructor.
            /// </summary>
            private Guid m_uniqueId;
            
            /// <summary>
            /// Gets or sets capacity
            /// </summary>
            public int Capacity { get; set; }

            /// <summary>
            /// The auditable key is the Guid text, so copies that share a Guid share a key.
            /// </summary>
            string IAuditableListItem.Key => UniqueId.ToString();

            /// <summary>
            /// Gets or sets name
            /// </summary>
            public string Name
            {
                get => m_name;
                set
                {
                    if (m_name != value)
                    {
                        m_name = value;
                        OnModified();
                    }
                }
            }

            /// <summary>
            /// Gets or sets owner
            /// </summary>
            public IPolygonCollection Owner { get; set; }

            /// <summary>
            /// Gets or sets UniqueId
            /// </summary>
            public Guid UniqueId
            {
                get => m_uniqueId;
                set
                {
                    if (m_uniqueId != value)
                    {
                        m_uniqueId = value;
                        OnModified();
                    }
                }
            }

            /// <summary>
            /// Declares a new instance of the <see cref="Polygon"/> class.
            /// </summary>
            public Polygon()
            {
                // The Wkt and KML constructors chain here, so polygons they build get a new
                // identity.
                UniqueId = Guid.NewGuid();
            }

            /// <summary>
            /// Declares a new instance of the <see cref="Polygon"/> class.
            /// </summary>
            /// <param name="source">Source polygon</param>
            public Polygon(IPolygon source)
            {
                // The copy keeps the source's identity, name and capacity, and its coordinates go
                // through InsertItem, so any coordinate already present is skipped.
                UniqueId = source.UniqueId;
                Name = source.Name;
                Capacity = source.Capacity;
                foreach (var item in (IEnumerable<XmlCoordinate>) source)
                {
                    Add(item);
                }
            }

            /// <summary>
            /// Declares a new instance of the <see cref="Polygon"/> class.
            /// </summary>
            /// <param name="source">source polygon</param>
            public Polygon(Wkt.Polygon source)
                : this()
            {
                foreach (var point in source.ExteriorRing.Points)
                {
                    // Wkt X and Y go into XmlCoordinate in that order, and a missing value becomes
                    // 0.
                    Add(new XmlCoordinate(point.X.GetValueOrDefault(), point.Y.GetValueOrDefault()));
                }
            }

            /// <summary>
            /// Declares a new instance of the <see cref="Polygon"/> class.
            /// </summary>
            /// <param name="source">Source</param>
            public Polygon(SharpKml.Dom.Polygon source) : this()
            {
                // Only the outer boundary's ring is read, and each point is passed longitude
                // first.
                foreach (var point in source.OuterBoundary.LinearRing.Coordinates)
                {
                    Add(new XmlCoordinate(point.Longitude, point.Latitude));
                }
            }

            internal void OnModified()
            {
            }

            /// <summary>
            /// Clones this instance of polygon
            /// </summary>
            /// <returns></returns>
            public IPolygon Clone()
            {
                // new Polygon() first assigns a fresh Guid, and the initializer then overwrites it
                // with this polygon's Guid.
                var clone = new Polygon {Name = Name, UniqueId = UniqueId, Capacity = Capacity};

                foreach (var item in this)
                {
                    clone.Add(item);
                }
                return clone;
            }

            /// <summary>
            /// Returns true if this object is equal to the given object
            /// </summary>
            /// <param name="obj">An object to compare to this object.</param>
            /// <returns>True if both object are equals, false otherwise.</returns>
            public override bool Equals(object obj)
            {
                // Equality looks only at coordinates: the same count, with each of this polygon's
                // coordinates found in the other, so [a, b, c] equals [c, a, b]. Guid, name and
                // capacity are ignored.
                var polygon = obj as Polygon;
                if (polygon == null)
                {
                    return false;
                }

                if (Count != polygon.Count)
                {
                    return false;
                }

                foreach (var item in this)
                {
                    if (!polygon.Contains(item))
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Gets the hash code
            /// </summary>
            /// <returns>hash code</returns>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// Return a flat string that represents the list of coordinates which form the polygon
            /// </summary>
            /// <returns>Coordinates list string</returns>
            public string InternalCoordinates()
            {
                // Each serialized coordinate is followed by a comma, so three coordinates give
                // "s1,s2,s3," and an empty polygon gives "".
                var sb = new StringBuilder();

                foreach (var c in this)
                {
                    sb.AppendFormat("{0},", c.Serialize());
                }

                return sb.ToString();
            }

            /// <summary>
            /// Serialize this polygon;
            /// </summary>
            /// <returns>string</returns>
            public object Serialize()
            {
                // An empty polygon serializes to "". Otherwise the result is Guid|name|capacity|
                // followed by one field per coordinate, each ending in a pipe.
                var sb = new StringBuilder();

                if (Count > 0)
                {
                    var name = string.Empty;
                    if (Name != null)
                    {
                        // The name is stored as Base64 of its UTF-16 bytes, so a pipe in the name
                        // cannot split a field; a null name leaves the field empty.
                        name =
                            Convert.ToBase64String(Encoding.Unicode.GetBytes(Name));
                    }

                    sb.AppendFormat("{0}|{1}|{2}|", UniqueId,
                        name, Capacity.ToString(System.Globalization.CultureInfo.InvariantCulture));

                    foreach (var coordinate in this)
                    {
                        sb.AppendFormat("{0}|", coordinate.Serialize());
                    }
                }

                return sb.ToString();
            }

            /// <summary>
            /// Returns a string that represents the current object.
            /// </summary>
            /// <returns>A string that represents the current object.</returns>
            public override string ToString()
            {
                // Name "3" with capacity 50 gives "3 (50)". Unlike Serialize, the capacity is
                // formatted with the current culture.
                return Name + " (" + Capacity.ToString() + ")";
            }

            /// <summary>
            /// Converts the current polygon into a <see cref="Wkt.Polygon"/> object.
            /// </summary>
            public Wkt.Polygon ToWkt()
            {
                // Each coordinate becomes a Wkt point with longitude first, then latitude, in
                // collection order.
                var i = new List<Wkt.Point>();
                foreach (var coordinate in this)
                {
                    i.Add(new Wkt.Point(coordinate.Longitude, coordinate.Latitude));
                }

                return new Wkt.Polygon(i);
            }

            /// <summary> 
            /// Removes all elements from the collection. 
            /// </summary> 
            protected override void ClearItems()
            {
                // OnModified is called only when items were actually removed.
                if (Count > 0)
                {
                    base.ClearItems();
                    OnModified();
                }
            }

            /// <summary>
            /// Inserts an element into the Collection at the specified index
            /// </summary>
            /// <param name="index">The zero-based index at which item should be inserted</param>
            /// <param name="item">The object to insert</param>
            protected override void InsertItem(int index, XmlCoordinate item)
            {
                // A coordinate for which Contains is already true is silently dropped, and Count
                // stays the same; this filter covers Add and every constructor.
                if (!Contains(item))
                {
                    base.InsertItem(index, item);
                    OnModified();
                }
            }

            /// <summary> 
            /// Removes the element at the specified index of the collection. 
            /// </summary> 
            /// <param name="index">The zero-based index of the element to remove.</param> 
            protected override void RemoveItem(int index)
            {
                // An index at or beyond Count is ignored instead of throwing.
                if (Count > index)
                {
                    base.RemoveItem(index);
                    OnModified();
                }
            }
            
            /// <summary>
            /// Replaces the element at the specified index.
            /// </summary>
            /// <param name="index">The zero-based index of the element to replace.</param>
            /// <param name="item">The new value for the element at the specified index. The value can not be null for reference types</param>
            protected override void SetItem(int index, XmlCoordinate item)
            {
                // The replacement is skipped when the new coordinate is already present anywhere
                // in the collection, including at the same index.
                if (!Contains(item))
                {
                    base.SetItem(index, item);
                    OnModified();
                }
            }

            /// <summary>
            /// Gets the bottom left coordinate.
            /// </summary>
            /// <returns>bottom left coordinate</returns>
            public XmlCoordinate GetBottomLeftCoordinate()
            {
                // Each corner method returns a default coordinate for an empty polygon and the
                // sole coordinate for a single-point polygon.
                if (Count == 0)
                {
                    return new XmlCoordinate();
                }

                if (Count == 1)
                {
                    return this[0];
                }
                // Starts at the maximum so the first point is taken. A later point replaces the
                // candidate only if its X and Y are both at or below it: for (0,5), (5,0), (1,1)
                // the result stays (0,5). The result is always one of the polygon's points.
                double bottomL = double.MaxValue;
                double leftX = double.MaxValue;
                foreach (var item in this)
                {
                    if (item.X <= leftX && item.Y <= bottomL)
                    {
                        leftX = item.X;
                        bottomL = item.Y;
                    }
                }
                return new XmlCoordinate(leftX, bottomL);
            }

            /// <summary>
            /// Gets the bottom right coordinate.
            /// </summary>
            /// <returns>bottom right coordinate</returns>
            public XmlCoordinate GetBottomRightCoordinate()
            {
                if (Count == 0)
                {
                    return new XmlCoordinate();
                }

                if (Count == 1)
                {
                    return this[0];
                }
                // Same scan, keeping a point only when its X is at or above and its Y at or below
                // the current candidate.
                double bottomB = double.MaxValue;
                double rightX = double.MinValue;
                foreach (var item in this)
                {
                    if (item.X >= rightX && item.Y <= bottomB)
                    {
                        rightX = item.X;
                        bottomB = item.Y;
                    }
                }
                return new XmlCoordinate(rightX, bottomB);
            }

            /// <summary>
            /// Gets the center.
            /// </summary>
            /// <returns>center</returns>
            public XmlCoordinate GetCenter()
            {
                if (Count == 0)
                {
                    return new XmlCoordinate();
                }

                if (Count == 1)
                {
                    return this[0];
                }

                // Averages X and Y separately, with the first sum holding X: a square (0,0),
                // (2,0), (2,2), (0,2) gives (1,1).
                double latCenter = 0, lonCenter = 0;
                foreach (var item in this)
                {
                    latCenter = latCenter + item.X;
                    lonCenter = lonCenter + item.Y;
                }

                return new XmlCoordinate(latCenter / Count, lonCenter / Count);
            }

            /// <summary>
            /// Gets the top left coordinate.
            /// </summary>
            /// <returns>top left coordinate</returns>
            public XmlCoordinate GetTopLeftCoordinate()
            {
                if (Count == 0)
                {
                    return new XmlCoordinate();
                }

                if (Count == 1)
                {
                    return this[0];
                }
                // Same scan, keeping a point only when its X is at or below and its Y at or above
                // the current candidate.
                double topT = double.MinValue;
                double leftX = double.MaxValue;
                foreach (var item in this)
                {
                    if (item.X <= leftX && item.Y >= topT)
                    {
                        leftX = item.X;
                        topT = item.Y;
                    }
                }
                return new XmlCoordinate(leftX, topT);
            }

            /// <summary>
            /// Gets the right top coordinate.
            /// </summary>
            /// <returns>right top coordinate</returns>
            public XmlCoordinate GetTopRightCoordinate()
            {
                if (Count == 0)
                {
                    return new XmlCoordinate();
                }

                if (Count == 1)
                {
                    return this[0];
                }
                // Same scan, keeping a point only when both its X and its Y are at or above the
                // current candidate.
                double rightX = double.MinValue;
                double topT = double.MinValue;
                foreach (var item in this)
                {
                    if (item.X >= rightX && item.Y >= topT)
                    {
                        rightX = item.X;
                        topT = item.Y;
                    }
                }
                return new XmlCoordinate(rightX, topT);
            }
        }
    }
}
