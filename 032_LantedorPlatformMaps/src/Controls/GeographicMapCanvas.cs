using System;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Layers;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// A canvas showing a geographic map: it hosts a <see cref="MapControl"/> whose engine draws the
    /// map and whose layers hold the views of the map objects.
    /// </summary>
    public class GeographicMapCanvas : UserControl, IDisposable
    {
        /// <summary>
        /// The <see cref="IsScaleVisible"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsScaleVisibleProperty =
            DependencyProperty.Register(nameof(IsScaleVisible), typeof(bool), typeof(GeographicMapCanvas), new PropertyMetadata(true));

        private readonly MapLayerManager m_layersManager = new MapLayerManager();

        /// <summary>
        /// Initializes a new instance of the <see cref="GeographicMapCanvas"/> class.
        /// </summary>
        public GeographicMapCanvas()
        {
            MapControl = new MapControl { AutoLoadMapEngine = false };
            MapControl.SetLayersManager(m_layersManager);
            Content = MapControl;
        }

        /// <summary>
        /// Gets the control that shows the map.
        /// </summary>
        public MapControl MapControl { get; }

        /// <summary>
        /// Gets the control that shows the map, by the name the map host reads it under.
        /// </summary>
        internal MapControl m_mapCtl => MapControl;

        /// <summary>
        /// Gets the engine drawing the map, or null before one is loaded.
        /// </summary>
        public IMapEngine MapEngine => MapControl.MapEngine;

        /// <summary>
        /// Gets the manager of the map's layers.
        /// </summary>
        public MapLayerManager LayersManager => m_layersManager;

        /// <summary>
        /// Gets the map last loaded, or null.
        /// </summary>
        public IBOMap CurrentMap { get; private set; }

        /// <summary>
        /// Gets or sets whether the canvas is shown inside a designer (and not in monitoring).
        /// </summary>
        public bool IsInDesigner { get; set; }

        /// <summary>
        /// Gets or sets whether the scale of the map is shown.
        /// </summary>
        public bool IsScaleVisible
        {
            get => (bool)GetValue(IsScaleVisibleProperty);
            set => SetValue(IsScaleVisibleProperty, value);
        }

        /// <summary>
        /// Gives the map control the workspace; the engine is loaded with the first map.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            MapControl.Initialize(workspace, false);
        }

        /// <summary>
        /// Shows the map: the default engine is loaded the first time.
        /// </summary>
        public void Load(IBOMap map)
        {
            if (map == null)
            {
                throw new ArgumentNullException(nameof(map));
            }
            if (!MapControl.IsMapEngineLoaded)
            {
                MapControl.LoadMapEngine(Guid.Empty);
            }
            CurrentMap = map;
        }

        /// <summary>
        /// Takes the view of a map object off the map.
        /// </summary>
        public void Remove(IMapObjectView view)
        {
            MapControl.Remove(view);
        }

        /// <summary>
        /// Releases the map.
        /// </summary>
        public void Dispose()
        {
            CurrentMap = null;
            MapControl.Dispose();
        }
    }
}
