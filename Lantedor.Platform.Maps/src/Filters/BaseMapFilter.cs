using Lantedor.Epsilon.Common.Interfaces.Monitors;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.SharedComponents;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Mapping;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Workspace.Monitors;
using Lantedor.Workspace.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Lantedor.Mapping.Wkt;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.MappingEngine;
using Lantedor.Synergis.Windows.Data.Criterias;
using Point = System.Windows.Point;

namespace Lantedor.Platform.Maps.Filters
{
    using IPage = Lantedor.Workspace.Pages.IPage;
    using ISharedComponent = Lantedor.Workspace.SharedComponents.ISharedComponent;
    using IMonitor = Lantedor.Workspace.Monitors.IMonitor;
    /// <summary>
    /// This class is the base class for any map related filter.
    /// </summary>
    public class BaseMapFilter : FilterBase
    {
        /// <summary>
        /// Dependency property for is Map Loaded.
        /// </summary>
        public static readonly DependencyProperty IsMapLoadedProperty =
            DependencyProperty.Register("IsMapLoaded", typeof(bool), typeof(LocationFilter), new PropertyMetadata(false));

        /// <summary>
        /// Map objects rendered by the filter.
        /// </summary>
        protected readonly List<IMapObject> MapObjects = new List<IMapObject>();

        /// <summary>
        /// Regions start visible; RenderPolygons replaces this with IsExpanded.
        /// </summary>
        bool m_areRegionsVisible = true;
        private IMappingEngine m_mapEngine;
        private IMapHost m_mapHost;
        private IPage m_page;

        /// <summary>
        /// Indicates if the controller of the filter is in initialization mode.
        /// </summary>
        protected bool IsInitializing;

        /// <summary>
        /// Default color of polygons on map.
        /// </summary>
        protected virtual Color DefaultColor { get; } = Colors.Green;

        /// <summary>
        /// Property indicating if the map has been loaded (or still loading).
        /// </summary>
        public bool IsMapLoaded
        {
            get => (bool) GetValue(IsMapLoadedProperty);
            set => SetValue(IsMapLoadedProperty, value);
        }

        /// <summary>
        /// Map shared component.
        /// </summary>
        public ISharedComponent MapEngineComponent => m_mapEngine;

        /// <summary>
        /// Destroy delegate.
        /// </summary>
        /// <param name="disposing">If should dispose.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                DataContextChanged -= OnDataContextChanged;

                UnsubscribeFromReportPage();

                UnsubscribeMapEngineEvents();

                if (m_mapEngine != null)
                {
                    m_mapEngine = null;
                }

                // Must remove objects from map before clearing our local list
                m_mapHost?.Remove(MapObjects);

                ClearMapObjects();

                if (Workspace?.ActiveMonitor != null)
                {
                    Workspace.ActiveMonitor.ActivePageChanged -= OnActivePageChanged;
                }
            }
        }

        private void OnActivePageChanged(object sender, ActivePageChangedEventArgs e)
        {
            if (m_mapEngine != null)
            {
                // The host is fetched lazily the first time this filter's page becomes active with
                // an engine.
                if (m_page != null && m_page.IsActive)
                {
                    if (m_mapHost == null)
                    {
                        m_mapHost = GetMapHost(m_mapEngine);
                    }

                    if (m_page.IsClosed)
                    {
                        // A closed page disposes the filter, which also removes its polygons from
                        // the map.
                        Dispose(true);
                    }
                    else
                    {
                        // Rendering adds one to the shared counter per region; a top-level
                        // location filter then subtracts the same amount, e.g. 0 to 2 back to 0,
                        // so its numbers are not carried forward.
                        RenderPolygons();

                        // Is this a top level region filter?
                        if (this is LocationFilter lf && !lf.IsSubFilter)
                        {
                            // Remove from count
                            GlobalRegionCounter.Count -= MapObjects.Count;
                        }
                    }
                }
                else
                {
                    // Polygons leave the map but stay in MapObjects, so the counter is unchanged
                    // and they can be added again later.
                    m_mapHost?.Remove(MapObjects);
                    m_mapHost = null;
                }
            }
        }

        private void OnCanvasModeChanged(object sender, EventArgs e)
        {
            // Fetches the host only once a mapping page is active and none is held yet.
            if (Workspace.ActiveMonitor.ActivePage is IMappingPage && m_mapHost == null && m_mapEngine != null)
            {
                m_mapHost = GetMapHost(m_mapEngine);
            }
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // We come from another page, clean up shop
            if (e.OldValue is IMonitorContext)
            {
                // Events are detached while m_mapEngine still points at the old engine, before it
                // is cleared below.
                UnsubscribeMapEngineEvents();
                m_mapHost?.Remove(MapObjects);
                ClearMapObjects();
                m_mapHost = null;
                m_mapEngine = null;
            }

            if (DataContext != null)
            {
                if (DataContext is IMonitorContext context)
                {
                    // Managing the map engine
                    var mapEngine = GetMappingEngine(context.Monitor);
                    // Only a different engine triggers resubscription and InitializeValue; the
                    // same engine keeps its subscriptions.
                    if (mapEngine != m_mapEngine)
                    {
                        UnsubscribeMapEngineEvents();

                        m_mapEngine = mapEngine;
                        m_mapHost = GetMapHost(m_mapEngine);

                        SubscribeMapEngineEvents();

                        // The loaded state is copied only from an engine that is already created;
                        // otherwise it waits for MapLoaded.
                        if (m_mapEngine != null && m_mapEngine.IsCreated)
                        {
                            IsMapLoaded = m_mapEngine.IsMapLoaded;
                            m_mapEngine.ShowRegions();
                        }

                        InitializeValue();
                    }

                    // Render objects on map if so needed.
                    if(mapEngine != null && mapEngine.IsMapLoaded)
                    {
                        RenderPolygons();
                    }
                }
                else
                {
                    UnsubscribeMapEngineEvents();
                    m_mapEngine = null;
                }
            }
        }

        private void OnMapEngineMapLoaded(object sender, EventArgs e)
        {
            IsMapLoaded = true;

            if (m_mapHost == null)
            {
                m_mapHost = GetMapHost(m_mapEngine);
            }

            // Same counter adjustment as on page activation: the render raises it and a top-level
            // location filter lowers it back.
            RenderPolygons();

            // Is this a top level region filter?
            if (this is LocationFilter lf && !lf.IsSubFilter)
            {
                // Remove from count
                GlobalRegionCounter.Count -= MapObjects.Count;
            }
        }

        /// <summary>
        /// Initialize to a given workspace.
        /// </summary>
        /// <param name="workspace">Workspace to initialize with.</param>
        public override void Initialize(IWorkspace workspace)
        {
            base.Initialize(workspace);

            // A null workspace leaves the filter without page, data context or event
            // subscriptions.
            if (workspace == null)
            {
                return;
            }

            DataContextChanged += OnDataContextChanged;

            // The page active at initialization is taken as this filter's page; RenderPolygons
            // builds only while it is active.
            m_page = workspace.ActiveMonitor.ActivePage;

            workspace.ActiveMonitor.ActivePageChanged += OnActivePageChanged;

            SubscribeToReportPage();
        }

        /// <summary>
        /// Delegate to reset the filter.
        /// </summary>
        public override void Reset()
        {
            // Removal must precede ClearMapObjects, which empties the list the host is asked to
            // remove; RenderPolygons draws nothing until a host is fetched again.
            m_mapHost?.Remove(MapObjects);
            m_mapHost = null;
            ClearMapObjects();
        }

        /// <summary>
        /// Revert delegate.
        /// </summary>
        /// <returns>Always returns true.</returns>
        public override bool Revert()
        {
            RenderPolygons();
            return true;
        }

        /// <summary>
        /// Set the visibility of regions.
        /// </summary>
        /// <param name="isVisible"><c>true</c> to set the visibility, <c>false</c> to set invisible.</param>
        public void SetRegionVisibility(bool isVisible)
        {
            // The flag persists for SwitchRegionVisibility.
            m_areRegionsVisible = isVisible;
            SetRegionVisibility();
        }

        /// <summary>
        /// Switch the visibility of regions.
        /// </summary>
        public void SwitchRegionVisibility()
        {
            m_areRegionsVisible = !m_areRegionsVisible;
            SetRegionVisibility();
        }

        /// <summary>
        /// Delegate that implements the process to build the filter polygon and render it.
        /// </summary>
        protected virtual void BuildFilterPolygon()
        {
        }

        /// <summary>
        /// Build a polygon.
        /// </summary>
        /// <param name="points">Points that compose the polygon.</param>
        /// <param name="text">Text of the polygon.</param>
        /// <returns>The created polygon.</returns>
        protected MOPolygon BuildPolygon(List<Point> points, string text)
        {
            // The fill uses DefaultColor at 0.3 opacity; LocationFilter repaints inverted regions
            // after building.
            return new MOPolygon
            {
                Altitude = 0,
                Background = DefaultColor,
                Opacity = 0.3,
                BorderColor = Colors.Black,
                BorderThickness = new Thickness(1),
                IsPolyline = false,
                IsStateVisible = false,
                Points = points,
                Text = text
            };
        }

        /// <summary>
        /// Initialize the filter value.
        /// </summary>
        protected override void InitializeValue()
        {
            ValidateState();
            UpdateSummary();
        }

        /// <summary>
        /// Notification when the filter gets expanded or collapsed.
        /// </summary>
        protected override void OnIsExpandedChanged()
        {
            SetRegionVisibility(IsExpanded);
        }

        /// <summary>
        /// Refresh the filter value.
        /// </summary>
        protected override void RefreshValue()
        {
            // Validation runs only while applied; the summary is always refreshed.
            if (IsApplied)
            {
                ValidateState();
            }
            UpdateSummary();
        }

        /// <summary>
        /// Delegate that implements the process to render the polygons.
        /// </summary>
        protected void RenderPolygons()
        {
            // Draws only with engine, host and loaded map. MapObjects is cleared directly rather
            // than through ClearMapObjects, so the counter is not lowered here and each rebuild
            // numbers on from it.
            if (m_mapEngine != null && m_mapHost != null && IsMapLoaded)
            {
                m_mapHost?.Remove(MapObjects);
                MapObjects.Clear();

                // Off the filter's own page the list stays empty.
                if (m_page.IsActive)
                {
                    BuildFilterPolygon();
                }

                SetRegionVisibility(IsExpanded);
            }
            // Runs even when nothing was drawn, whenever a host is held.
            m_mapHost?.ZoomOut();
            m_mapHost?.ZoomIn();
        }

        private static IMapHost GetMapHost(IMappingEngine engine)
        {
            // The engine must not be null. When MapHost is null the private field m_mapHost is
            // read by reflection; a missing field or a non-IMapHost value gives null.
            if (engine.MapHost != null)
            {
                return engine.MapHost;
            }

            var field = engine.GetType().GetField("m_mapHost", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetField);
            return field?.GetValue(engine) as IMapHost;
        }

        private static IMappingEngine GetMappingEngine(IMonitor monitor)
        {
            var mapEngines = monitor.SharedComponents[SharedComponents.MappingEngine];

            //Get the engines from the monitor
            var engines = new List<IMappingEngine>();

            foreach (var mapEngine in mapEngines)
            {
                engines.Add(mapEngine as IMappingEngine);
            }

            //Sort by priority
            engines.Sort((first, second) => first.Priority.CompareTo(second.Priority));

            // The ascending sort by Priority puts the highest last; e.g. 1, 5, 3 picks 5.
            // List.Sort is unstable, so which of equal priorities wins is not fixed. No engines
            // gives null.
            return engines.LastOrDefault();
        }

        private void ClearMapObjects()
        {
            // Subtracted before clearing, while the count still equals the number being removed.
            GlobalRegionCounter.Count -= MapObjects.Count;
            MapObjects.Clear();
        }

        private void SetRegionVisibility()
        {
            if (m_areRegionsVisible)
            {
                m_mapHost?.Remove(MapObjects); // Make sure we don't add twice
                m_mapHost?.Add(MapObjects);
            }
            else
            {
                m_mapHost?.Remove(MapObjects);
            }
        }

        private void SubscribeMapEngineEvents()
        {
            if (m_mapEngine != null)
            {
                m_mapEngine.MapLoaded += OnMapEngineMapLoaded;
            }
        }

        private void SubscribeToReportPage()
        {
            // Subscribes only if the page active at this moment is a mapping page.
            if (Workspace.ActiveMonitor.ActivePage is IMappingPage mappingPage)
            {
                mappingPage.CanvasModeChanged += OnCanvasModeChanged;
            }
        }

        private void UnsubscribeFromReportPage()
        {
            if (Workspace?.ActiveMonitor?.ActivePage is IMappingPage mappingPage)
            {
                mappingPage.CanvasModeChanged -= OnCanvasModeChanged;
            }
        }

        private void UnsubscribeMapEngineEvents()
        {
            if (m_mapEngine != null)
            {
                // Must run before m_mapEngine is replaced or cleared, or the handler stays on the
                // old engine.
                m_mapEngine.MapLoaded -= OnMapEngineMapLoaded;
            }
        }
    }
}
