/*
 * Base class for KML map visuals: a DrawingVisual that implements IMapObjectView with fixed
 * answers for most members. Such a visual is never an event or selectable, returns null from
 * Prefetch and always reports itself inside the view area. An Initialize overload stores the map
 * engine, and the map instance too when one is given. Reposition then checks the parent layer
 * through the instance's layer manager and hands drawing to the subclass's RepositionVisual.
 * Subclasses fill m_coordinate, which backs Location, and m_boundingBox.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geolocation;
using Lantedor.Geometry;
using Lantedor.Mapping.Controls;
using Lantedor.Mapping.Interface;
using Lantedor.Mapping.Interface.Layers;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Routables.Events;

using IMapObjectView = Lantedor.Platform.Interfaces.Maps.IMapObjectView;

namespace Lantedor.Platform.Maps.Layers.Visual
{
    using Visual = System.Windows.Media.Visual;
    /// <summary>
    /// Represents a map visual from a KML MapObject
    /// </summary>
    public abstract class KmlVisual : DrawingVisual, IMapObjectView
    {
        /// <summary>
        /// Set by either Initialize overload; subclasses reach it through MapEngine to project
        /// coordinates to pixels.
        /// </summary>
        protected IMapEngine m_mapEngine;
        /// <summary>
        /// Set only by the IMapInstance overload of Initialize; while it is null, Reposition skips
        /// the layer visibility check.
        /// </summary>
        private IMapInstance m_mapInstance;
        private readonly IMapObject m_mapObject;
        /// <summary>
        /// Changed only through DesiredPosition's protected setter or MeasurePosition, which resets
        /// it to a zero-size rectangle at the origin.
        /// </summary>
        private Rect m_desiredPosition;

        /// <summary>
        /// Representative location returned by Location, computed by subclasses.
        /// </summary>
        protected Coordinate m_coordinate;
        /// <summary>
        /// Latitude/longitude bounds filled by subclasses, which test them against the view area.
        /// </summary>
        protected LatLngRectangle m_boundingBox;

        /// <summary>
        /// Width and height always read zero and GetBounds returns Rect.Empty, so the visual
        /// reports no size of its own.
        /// </summary>
        public double ActualHeight
        {
            get { return 0; }
        }

        public double ActualWidth
        {
            get { return 0; }
        }

        public Rect DesiredPosition
        {
            get { return m_desiredPosition; }
            protected set { m_desiredPosition = value; }
        }

        /// <summary>
        /// The setters of DisplayPriority and Heading discard their values; reads always return 0
        /// and a new default Heading.
        /// </summary>
        public int DisplayPriority
        {
            get { return 0; }
            set { }
        }

        public Heading Heading
        {
            get { return new Heading(); }
            set { }
        }

        /// <summary>
        /// Copied from the map object's Guid in the constructor; it stays Guid.Empty when the map
        /// object is null.
        /// </summary>
        public Guid Id { get; private set; }

        public bool IsEvent
        {
            get { return false; }
        }

        public bool IsClustered { get; set; }

        public bool IsPositionValid { get; protected set; }

        public bool InViewArea
        {
            get { return true; }
        }

        public bool IsSelectable
        {
            get { return false; }
        }

        public bool IsSelected { get; set; }

        public Guid LayerId { get; internal set; }

        public string LayerName { get; internal set; }

        public Coordinate Location
        {
            get { return m_coordinate; }
        }

        public Guid UniqueId
        {
            get { return Id; }
        }

        public Lantedor.Platform.Interfaces.Maps.IMapObject MapObject
        {
            get { return m_mapObject; }
        }

        /// <summary>
        /// The same fixed Guid for every KML visual, whatever its map object.
        /// </summary>
        public Guid Type
        {
            get { return new Guid("{2F320E8C-BE2E-4546-83CD-85211C998416}"); }
        }

        public bool UseDefaultBounds
        {
            get { return true; }
        }

        public Visibility Visibility { get; set; }

        public IMapEngine MapEngine
        {
            get { return m_mapEngine; }
        }

        public IMapInstance MapInstance
        {
            get { return m_mapInstance; }
        }

        /// <summary>
        /// A new empty list is returned on every read, so anything added to it is not kept.
        /// </summary>
        public List<Guid> RelatedItemIds
        {
            get { return new List<Guid>(); }
        }

        /// <summary>
        /// The visual is itself the WPF Visual placed in a layer.
        /// </summary>
        public Visual Visual
        {
            get { return this; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KmlVisual"/> class.
        /// </summary>
        /// <param name="mapObject">A KML map object item</param>
        protected KmlVisual(IMapObject mapObject)
        {
            // A null map object is accepted; only Id depends on it here.
            m_mapObject = mapObject;

            if (mapObject != null)
            {
                Id = mapObject.Guid;
            }
        }

        /// <summary>
        /// Initializes map instance for EventsLogODMap, etc.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="mapInstance">The map instance.</param>
        /// <seealso cref="IMapObjectView.Initialize(IWorkspace, IMapInstance)"/>
        public void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            // Stores the instance for GetLayerManager and takes the engine from it.
            m_mapInstance = mapInstance;
            m_mapEngine = mapInstance.MapEngine;
        }

        /// <summary>
        /// Initializes map engine for OCS map.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="mapEngine">The map engine.</param>
        public void Initialize(IWorkspace workspace, IMapEngine mapEngine)
        {
            // Leaves any stored map instance as it is, so without one Reposition draws without
            // checking the layer.
            m_mapEngine = mapEngine;
        }

        /// <summary>
        /// Invalidate, IsUpdateRequired, Prefetch, PrefetchExtended and SetPosition do nothing or
        /// return fixed values; drawing goes through Reposition.
        /// </summary>
        public void Invalidate(MapObjectValidFlags flags, bool isLocalUpdate)
        {
        }

        public Rect GetBounds()
        {
            return Rect.Empty;
        }

        public bool IsUpdateRequired(EventUpdateData updateData)
        {
            return false;
        }

        public IEnumerable<PrefetchQueryData> Prefetch()
        {
            return null;
        }

        public IEnumerable<PrefetchQueryData> PrefetchExtended(IDatastoreProxy proxy)
        {
            return null;
        }

        /// <summary>
        /// Subclasses draw the visual for the current map view here; Reposition calls it only after
        /// its checks pass.
        /// </summary>
        public abstract void RepositionVisual(IMapEngine mapEngine);

        /// <summary>
        /// Default reset: no desired position, and the position is marked invalid. Subclasses may
        /// override it.
        /// </summary>
        public virtual void MeasurePosition(IMapEngine mapEngine)
        {
            m_desiredPosition = new Rect();
            IsPositionValid = false;
        }

        /// <summary>
        /// Returns early only when the parent layer is found as a MapVisualsLayer that is not
        /// displayed; a missing layer manager or layer does not block drawing. A null engine draws
        /// nothing.
        /// </summary>
        public void Reposition(IMapEngine mapEngine)
        {
            // Update display only if parent layer is visible
            if (m_mapInstance != null)
            {
                var layer = GetLayerManager()?.GetLayer(LayerId) as MapVisualsLayer;

                if (layer != null && !layer.IsDisplayed)
                {
                    return;
                }
            }

            if (mapEngine != null)
            {
                RepositionVisual(mapEngine);
            }
        }

        public void SetPosition(IMapEngine mapEngine)
        {
        }

        public void Update(EventUpdateData updateData)
        {
            // Do nothing
        }

        public void HideAllNotification()
        {
            // Nothing to display
        }

        public void HideNotification()
        {
            // Nothing to display
        }

        public virtual void ApplyVisibility()
        {
        }

        /// <summary>
        /// Gets the layer manager if available.
        /// </summary>
        /// <returns>The LayerManager</returns>
        private IMapLayerManager GetLayerManager()
        {
            // Null when no map instance is stored.
            return m_mapInstance?.LayerManager;
        }
    }
}
