/*
 * Adapts a KML marker (polygon, line or symbol) to the map-object interface so the map can draw
 * and cull it. The object is neither clusterable nor serializable, and most lifecycle members
 * return fixed values or do nothing. CreateView chooses a visual by the marker's runtime type.
 * IsPartOfArea decides visibility from the marker's points. Its identity is a random Guid, which
 * SetInitialParameters can replace along with the map id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Interfaces;
using Lantedor.Platform.Maps.Layers;
using Lantedor.Platform.Maps.Layers.Visual;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Fields;
using System.Windows;

namespace Lantedor.Platform.Maps.Kml
{
    using Utilities = Lantedor.Utils.Utilities;
    public sealed class KmlMapObject : IMapObject, IMultiplePoints
    {
        private readonly MapMarker m_marker;
        private readonly Guid m_layerId;
        private readonly string m_layerName;

        /// <summary>
        /// Always zero, since these objects never cluster.
        /// </summary>
        public int ClusteredActiveItems => 0;
        public Guid ClusterId { get; set; }
        public string Data { get; set; }
        public FieldsCollection Fields { get; set; }
        public Guid? File { get; set; }

        public Guid Guid { get; private set; }

        public bool IsClusterable => false;
        public bool IsClustered { get; set; }
        public bool IsSerializable => false;
        public double Latitude { get; set; }
        public Guid LayerId => m_layerId;
        /// <summary>
        /// Always reads null, and assignments are discarded.
        /// </summary>
        public Guid? Link { get => null; set { } }
        public double Longitude { get; set; }
        public Guid? Map { get; private set; }
        public IMapObjectProvider Owner { get; private set; }
        /// <summary>
        /// Reads the wrapped marker's point list directly, with no copy kept here.
        /// </summary>
        public IList<Coordinate> Points => m_marker.Points;
        public double RelativeHeight { get; set; }
        public double RelativeWidth { get; set; }
        public double Rotation { get; set; }

        public Point Scale { get; set; }
        /// <summary>
        /// Uses the CLR type GUID of KmlMapObject, so every instance reports the same Type.
        /// </summary>
        public Guid Type => GetType().GUID;
        public int ZIndex { get; set; }
        public bool IsOnRefreshableLayer { get; set; }
        public IList<IStateColor> StateColors { get; }
#pragma warning disable 67
        public event EventHandler Invalidated;
#pragma warning restore 67

        public KmlMapObject(MapMarker marker, Guid layerId, string layerName)
        {
            // Each wrapper gets its own random identity, so two wrappers of the same marker differ
            // in Equals unless SetInitialParameters assigns a shared id.
            Guid = Guid.NewGuid();
            m_marker = marker;
            m_layerId = layerId;
            m_layerName = layerName;
        }

        public KmlMapObject(MapMarker marker, Guid layerId, string layerName, bool isOnRefreshableLayer) : this(marker, layerId, layerName)
        {
            IsOnRefreshableLayer = isOnRefreshableLayer;
        }

        public void Initialize(IWorkspace workspace, IMapObjectProvider owner)
        {
            // Dereferences workspace, so it must not be null. The proxy overload it calls does
            // nothing.
            Initialize(workspace.Proxy);
            Owner = owner;
        }

        public void Initialize(IDatastoreProxy proxy)
        {
        }

        public void BeginUpdate(bool isLocalUpdate)
        {
        }

        public void EndUpdate()
        {
        }

        public IMapObjectView CreateView(IMapContext context)
        {
            // Polygons and lines both get a PolyLineVisual and symbols get a SymbolVisual. Markers
            // of any other type get no view (null).
            if (m_marker is MapPolygon polygon)
            {
                return new PolyLineVisual(polygon, this)
                {
                    LayerId = m_layerId,
                    LayerName = m_layerName
                };
            }

            if (m_marker is MapSymbol symbol)
            {
                return new SymbolVisual(symbol, this)
                {
                    LayerId = m_layerId,
                    LayerName = m_layerName
                };
            }

            if (m_marker is MapLine line)
            {
                return new PolyLineVisual(line, this)
                {
                    LayerId = m_layerId,
                    LayerName = m_layerName
                };
            }

            return null;
        }

        public bool Equals(IMapObject other)
        {
            if (other == null)
            {
                return false;
            }
            // Positions, sizes and rotation match within 1e-6, for example latitudes 45.0000001
            // and 45.0000005. Scale and ZIndex must match exactly. Layer and marker are not
            // compared.
            return Guid == other.Guid && 
                Math.Abs(Latitude - other.Latitude) < 0.000001 &&
                Math.Abs(Longitude - other.Longitude) < 0.000001 &&
                Math.Abs(RelativeWidth - other.RelativeWidth) < 0.000001 &&
                Math.Abs(RelativeHeight - other.RelativeHeight) < 0.000001 && 
                Math.Abs(Rotation - other.Rotation) < 0.000001 && 
                Scale == other.Scale && 
                ZIndex == other.ZIndex;
        }

        public bool IsValid()
        {
            return true;
        }

        public void OnPrefetchCompleted()
        {
        }
        
        /// <summary>
        /// Supplies no prefetch queries.
        /// </summary>
        public IEnumerable<PrefetchQueryData> Prefetch()
        {
            return null;
        }

        public bool Deserialize(Guid mapId, string xml)
        {
            // Reports success without reading the XML.
            return true;
        }

        public string Serialize(Guid mapId)
        {
            return null;
        }
        
        public void SetInitialParameters(Guid uniqueId, Guid? mapId)
        {
            Guid = uniqueId;
            Map = mapId;
        }
        
        /// <summary>
        /// Determines whether the polygon is in an area to be displayed
        /// </summary>
        /// <param name="viewArea">Area to be tested</param>
        /// <returns>True if the poly line is in area to be displayed.</returns>
        public bool IsPartOfArea(LatLngRectangle viewArea)
        {
            var points = Points;
            // Returning early for no points also keeps the Max and Min calls below from throwing
            // on an empty sequence.
            if (points.Count == 0)
            {
                return false;
            }

            var isVisible = false;

            // A single point inside the view is enough to mark the object visible.
            foreach (var point in points)
            {
                if (viewArea.Contains(point.Latitude, point.Longitude))
                {
                    isVisible = true;
                    break;
                }
            }

            // STEP 1:
            // Determine bounds to test intersections.
            double maxLatitude = points.Max(point => point.Latitude);
            // The four extremes form the axis-aligned bounding box of all points.
            double minLatitude = points.Min(point => point.Latitude);
            double maxLongitude = points.Max(point => point.Longitude);
            double minLongitude = points.Min(point => point.Longitude);

            // STEP 2:
            // Determine if the bounds intersect with the given area
            isVisible |= Utilities.SegmentIntersectRectangle(minLongitude, minLatitude, maxLongitude, maxLatitude,
                viewArea.TopLeft.Longitude, viewArea.TopLeft.Latitude, viewArea.BottomRight.Longitude, viewArea.BottomRight.Latitude);
            // isVisible is combined with OR, so a point found inside earlier keeps the result
            // true. For latitudes 10 and 12 and longitudes 20 and 25, the segment passed runs from
            // (20,10) to (25,12), given in longitude-latitude order like the view rectangle's
            // corners.
            return isVisible;
        }

        public string GetDebugSummary()
        {
            // Includes only the layer name, not the marker or its id.
            return "KmlMapObject " + m_layerName;
        }

        private void OnInvalidated()
        {
            // Raises Invalidated with empty arguments when there are subscribers.
            Invalidated?.Invoke(this, EventArgs.Empty);
        }
    }
}
