using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Windows.Controls.Maps.MapTools;
using Lantedor.Platform.Windows.Controls.Maps.MapTools.Interfaces;
using Lantedor.Synergis.Common.Interfaces.Mapping;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Windows.Controls.SurfaceEditor;

namespace Lantedor.Platform.Windows.Controls.Maps
{
    /// <summary>
    /// The surface laid over the map of a <see cref="MapControl"/> on which regions are drawn. Each region is kept
    /// as its shape on the surface and its polygon in map coordinates (keyed by region id), so the shapes can be
    /// projected again whenever the map view changes. Drawing is done by the polygon and circle map tools.
    /// </summary>
    public class MapSurfaceEditor : SurfaceEditor
    {
        /// <summary>The regions on the surface, by id. The map tools read and re-project them.</summary>
        internal readonly Dictionary<Guid, CartesianShape> m_regions = new Dictionary<Guid, CartesianShape>();

        private readonly PolygonMapSurfaceEditorTool m_polygonTool;
        private readonly CircleMapSurfaceEditorTool m_circleTool;
        private IMapSurfaceEditorTool m_activeTool;

        public MapSurfaceEditor()
        {
            m_polygonTool = new PolygonMapSurfaceEditorTool(this);
            m_circleTool = new CircleMapSurfaceEditorTool(this);
        }

        /// <summary>Raised once a region drawn on the surface has been registered.</summary>
        public event EventHandler<ElementCreatedEventArgs> ElementCreated;

        /// <summary>Raised when the shape of a registered region has changed.</summary>
        public event EventHandler<ElementModifiedEventArgs> ElementModified;

        /// <summary>Raised when a region has been taken off the surface.</summary>
        public event EventHandler<ElementRemovedEventArgs> ElementRemoved;

        /// <summary>The map engine that converts between surface pixels and map coordinates.</summary>
        public IMapEngine MapEngine { get; set; }

        /// <summary>The regions on the surface, by id.</summary>
        public IDictionary<Guid, CartesianShape> Regions => m_regions;

        /// <summary>Whether the map under the surface is being panned.</summary>
        public bool IsPanning => MapEngine != null && MapEngine.IsPanning;

        /// <summary>The id of the selected region, or <see cref="Guid.Empty"/> when no region is selected.</summary>
        public Guid SelectedItemID
        {
            get
            {
                var selected = SelectedItem;
                if (selected == null)
                {
                    return Guid.Empty;
                }

                return m_regions.FirstOrDefault(r => ReferenceEquals(r.Value.Shape, selected)).Key;
            }
        }

        /// <summary>Registers a region under a new id and returns that id.</summary>
        public Guid AddElement(CartesianShape shape)
        {
            return AddElement(shape, Guid.NewGuid());
        }

        /// <summary>Registers a region under the given id (replacing a region of that id) and puts its shape on the surface.</summary>
        public Guid AddElement(CartesianShape shape, Guid id)
        {
            if (m_regions.TryGetValue(id, out var previous) && !ReferenceEquals(previous.Shape, shape.Shape))
            {
                Children.Remove(previous.Shape);
            }

            m_regions[id] = shape;
            if (shape.Shape != null && !Children.Contains(shape.Shape))
            {
                Children.Add(shape.Shape);
            }

            return id;
        }

        /// <summary>The id of the region drawn with the given shape, or <see cref="Guid.Empty"/>.</summary>
        public Guid GetRegion(UIElement shape)
        {
            return m_regions.FirstOrDefault(r => ReferenceEquals(r.Value.Shape, shape)).Key;
        }

        /// <summary>Draws a region known by its map polygon with the tool of the given id.</summary>
        public void AddRegion(Guid id, IPolygon polygon, Guid toolId)
        {
            if (toolId == MapToolIds.MapCircleTool)
            {
                m_circleTool.AddRegion(id, polygon);
            }
            else if (toolId == MapToolIds.MapPolygonTool)
            {
                m_polygonTool.AddRegion(id, polygon);
            }
        }

        /// <summary>Starts drawing with the tool of the given id; an unknown id leaves no tool active.</summary>
        public void BeginMapEdition(Guid toolId)
        {
            m_activeTool?.EndMapEdition();
            m_activeTool = toolId == MapToolIds.MapCircleTool ? m_circleTool
                         : toolId == MapToolIds.MapPolygonTool ? m_polygonTool
                         : (IMapSurfaceEditorTool)null;
            m_activeTool?.BeginMapEdition();
        }

        /// <summary>Ends the drawing started by <see cref="BeginMapEdition(Guid)"/>.</summary>
        public void EndMapEdition()
        {
            m_activeTool?.EndMapEdition();
            m_activeTool = null;
        }

        /// <summary>Projects every region again for the current map view.</summary>
        public void RefreshSurface()
        {
            m_polygonTool.RefreshSurface();
            m_circleTool.RefreshSurface();
        }

        /// <summary>Every map coordinate of every region.</summary>
        public List<Coordinate> GetRegionCoordinates()
        {
            var coordinates = new List<Coordinate>();
            foreach (var region in m_regions.Values)
            {
                foreach (XmlCoordinate coordinate in region.Polygon)
                {
                    coordinates.Add(new Coordinate(coordinate.Latitude, coordinate.Longitude));
                }
            }

            return coordinates;
        }

        /// <summary>Whether there are regions and none of them can be hit by the mouse.</summary>
        public bool IsHitTestVisibleFalseForRegion()
        {
            return m_regions.Count > 0 && m_regions.Values.All(r => r.Shape != null && !r.Shape.IsHitTestVisible);
        }

        /// <summary>Takes off the surface the shape still being drawn: an open polyline that is no region.</summary>
        public void RemoveIncompleteRegion()
        {
            var incomplete = Children.OfType<Polyline>().Where(p => GetRegion(p) == Guid.Empty).ToList();
            foreach (var shape in incomplete)
            {
                Children.Remove(shape);
            }
        }

        /// <summary>Takes a region off the surface and raises <see cref="ElementRemoved"/>; an unknown id does nothing.</summary>
        public void RemoveRegion(Guid id)
        {
            if (!m_regions.TryGetValue(id, out var region))
            {
                return;
            }

            m_regions.Remove(id);
            Children.Remove(region.Shape);
            if (ReferenceEquals(SelectedItem, region.Shape))
            {
                SelectedItem = null;
            }

            ElementRemoved?.Invoke(this, new ElementRemovedEventArgs(id, region.Shape, region.Polygon));
        }

        /// <summary>Removes the selected region, if any.</summary>
        public void RemoveSelectedRegion()
        {
            var id = SelectedItemID;
            if (id != Guid.Empty)
            {
                RemoveRegion(id);
            }
        }

        /// <summary>Takes every region off the surface, without raising <see cref="ElementRemoved"/>.</summary>
        public void ClearRegions()
        {
            foreach (var region in m_regions.Values)
            {
                Children.Remove(region.Shape);
            }

            m_regions.Clear();
            SelectedItem = null;
        }

        /// <summary>Selects the region of the given id; an unknown id does nothing.</summary>
        public void SelectRegion(Guid id)
        {
            if (m_regions.TryGetValue(id, out var region))
            {
                SelectedItem = region.Shape;
            }
        }

        /// <summary>Raises <see cref="ElementCreated"/> for a region a tool has registered.</summary>
        public void OnElementCreated(Guid id, UIElement element, IPolygon polygon)
        {
            ElementCreated?.Invoke(this, new ElementCreatedEventArgs(id, element, polygon));
        }

        /// <summary>Raises <see cref="ElementModified"/> for a region a tool has changed.</summary>
        public void OnElementModified(Guid id, UIElement element, IPolygon polygon)
        {
            ElementModified?.Invoke(this, new ElementModifiedEventArgs(id, element, polygon));
        }

        /// <summary>The opacity the owner wants for the regions drawn on the surface.</summary>
        public double ItemOpacity { get; set; } = 1.0;

        /// <summary>The fill colour the owner wants for the regions drawn on the surface.</summary>
        public System.Windows.Media.Color FillColor { get; set; }

        /// <summary>The outline colour the owner wants for the regions drawn on the surface.</summary>
        public System.Windows.Media.Color StrokeColor { get; set; }

        /// <summary>The outline thickness the owner wants for the regions drawn on the surface.</summary>
        public double StrokeThickness { get; set; }
    }
}
