// Stand-in for Lantedor.Mapping.MapControl (host platform's map control, the base of 034's map control, assembly Lantedor.Mapping):
// the hooks a derived map control overrides. No map engine is hosted here, so none of them is raised.
using System;
using System.ComponentModel;

namespace Lantedor.Mapping
{
    public class MapControl : System.Windows.Controls.UserControl, IDisposable
    {
        protected virtual void OnMapEngineChanged()
        {
        }

        protected virtual void OnMapEngineMapLoaded()
        {
        }

        protected virtual void OnMapEngineEndZoom(object sender, EventArgs e)
        {
        }

        protected virtual void OnMapEngineViewChanged(object sender, EventArgs e)
        {
        }

        protected virtual void OnMapEngineMouseDown(object sender, HandledEventArgs e)
        {
        }

        protected virtual void OnMapStartEditing(Guid toolID)
        {
        }

        protected virtual void OnMapEndEditing()
        {
        }

        protected virtual void FocusKeyBoardIfNecessary()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        private Lantedor.Mapping.Interface.IMapEngine m_mapEngine;

        /// <summary>The zoom level last asked of the engine.</summary>
        protected double m_currentZoomLevel;

        /// <summary>Raised when the engine's map has loaded.</summary>
        public event EventHandler MapLoaded;

        /// <summary>The engine the control shows; setting it follows the new engine's map loading.</summary>
        public Lantedor.Mapping.Interface.IMapEngine MapEngine
        {
            get => m_mapEngine;
            protected set
            {
                if (ReferenceEquals(m_mapEngine, value)) return;
                if (m_mapEngine != null) m_mapEngine.MapLoaded -= OnEngineMapLoaded;
                m_mapEngine = value;
                if (m_mapEngine != null) m_mapEngine.MapLoaded += OnEngineMapLoaded;
                OnMapEngineChanged();
            }
        }

        public Lantedor.Mapping.Layers.MapLayerManager LayersManager { get; protected set; }

        /// <summary>Pixels kept free around objects when the view is repositioned on them.</summary>
        public double RepositionOffset { get; set; }

        /// <summary>Whether the layers are ordered for editing (true) or for viewing.</summary>
        public bool AreLayersInEditOrder { get; private set; }

        private void OnEngineMapLoaded(object sender, EventArgs e)
        {
            OnMapEngineMapLoaded();
            MapLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void ZoomOnCoordinate(Lantedor.Geometry.Coordinate coordinate)
        {
            m_mapEngine?.ZoomOnCoordinate(coordinate);
        }

        public void UpdateLayersZIndex(bool isInEditMode)
        {
            AreLayersInEditOrder = isInEditMode;
        }

        /// <summary>Centers the view on the coordinate even when the display is locked.</summary>
        public void ForceCenter(Lantedor.Geometry.Coordinate coordinate)
        {
            if (m_mapEngine == null) return;
            bool locked = m_mapEngine.LockDisplay;
            m_mapEngine.LockDisplay = false;
            m_mapEngine.SetCenter(coordinate);
            m_mapEngine.LockDisplay = locked;
        }

        public void OptimizeMapView(System.Collections.Generic.List<Lantedor.Geometry.Coordinate> coordinates)
        {
            m_mapEngine?.OptimizeMapView(coordinates);
        }

        public void SetCenter(Lantedor.Geometry.Coordinate coordinate)
        {
            m_mapEngine?.SetCenter(coordinate);
        }

        public void SetZoomLevel(double level)
        {
            m_currentZoomLevel = level;
            m_mapEngine?.SetZoomLevel(level);
        }

        /// <summary>Redraws the map.</summary>
        public void Refresh()
        {
            InvalidateVisual();
        }

        /// <summary>Whether the heading tool is active (the user picks a heading on the map).</summary>
        public bool IsSettingHeading { get; set; }

        /// <summary>Whether the dropped-pin tool is active.</summary>
        public bool IsPinLayerActivated { get; set; }

        /// <summary>Called when the editing overlay is shown or hidden.</summary>
        protected virtual void OnOverlayVisibilityChange(bool isVisible)
        {
        }

        /// <summary>The tool the map is edited with.</summary>
        public Guid MapToolId { get; set; }

        /// <summary>Starts editing with the current <see cref="MapToolId"/>.</summary>
        protected void OnMapStartEditing()
        {
            OnMapStartEditing(MapToolId);
        }
    }
}
