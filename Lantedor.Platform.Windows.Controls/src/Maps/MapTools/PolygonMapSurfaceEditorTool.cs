using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using Lantedor.Platform.Windows.Controls.Maps.MapTools.Interfaces;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;
using Lantedor.Windows.Controls.SurfaceEditor.Adorners;
using Lantedor.Windows.Controls.SurfaceEditor.Tools;
using Polygon = System.Windows.Shapes.Polygon;

namespace Lantedor.Platform.Windows.Controls.Maps.MapTools
{
    /// <summary> Handles edition of polygon shape from Map. </summary>
    [Guid("E822AD32-CFD7-4312-A8BA-D704FB749913")]
    public class PolygonMapSurfaceEditorTool : PolygonSurfaceEditorTool, IMapSurfaceEditorTool
    {
        /// <summary>
        /// Geographic positions of the vertices of the polygon being drawn, kept so the drawing
        /// stays aligned when the map pans or zooms.
        /// </summary>
        private List<Coordinate> m_initializingShapeCoordinates;

        /// <summary> Gets the owner of this object. </summary>
        public MapSurfaceEditor MapOwner
        {
            get
            {
                return Owner as MapSurfaceEditor;
            }
        }

        /// <summary>
        ///     Creates a new instance of the PolygonMapSurfaceEditorTool class.
        /// </summary>
        /// <param name="owner"> The owner. </param>
        public PolygonMapSurfaceEditorTool(MapSurfaceEditor owner) : base(owner)
        {
        }

        /// <summary> Creates this object insertion. </summary>
        /// <param name="mousePosition"> The location of the mouse. </param>
        /// <param name="source"> The DependencyObject source. </param>
        public override void CreateAndInsertItem(Point mousePosition, DependencyObject source)
        {
            m_ptCursorOrigin = mousePosition;

            if (IsPolylineInitializing)
            {
                // A click near the starting vertex closes the polygon; the point added last for
                // that click is removed so the shape does not end with a duplicate of its first
                // vertex.
                if (IsPointCloseEnoughToActiveShapeSource(m_ptCursorOrigin))
                {
                    var activePolygon = ActivePolyline;
                    var lastPoint = ActivePolyline.Points.LastOrDefault();
                    activePolygon.Points.Remove(lastPoint);
                    // The active polygon is reset before the shape is closed and reported, so the
                    // tool is no longer initializing when the owner handles the creation.
                    ResetActivePolygon();
                    var polygon = CloseShape(activePolygon);
                    Owner.OnCreated(polygon);
                    Owner.Cursor = Cursors.Arrow;
                }
                else
                {
                    AddPointToPolygon(ActivePolyline);
                }
                if (!IsPolylineInitializing)
                {
                    Owner.Focus();
                }
            }
            else
            {
                UIElement element;

                if (Owner is MapSurfaceEditor)
                {
                    var owner = Owner as MapSurfaceEditor;
                    // The hit element is the topmost child, by highest Z index, that is directly
                    // under the mouse.
                    element = owner.Children.Cast<UIElement>().OrderByDescending(Panel.GetZIndex).FirstOrDefault(e => e.IsMouseDirectlyOver);
                }
                else
                {
                    element = Owner.FindCanvasChild(source);
                }

                if (element != null)
                {
                    if (Owner.CreateElementType != null)
                    {
                        InitializeNewPolygon();
                    }
                    else
                    {
                        ClearSelections();
                        // A forced selection keeps the current selection; clicks on other elements
                        // do not change it.
                        if (Owner.IsForcedSelection != true)
                        {
                            Owner.SelectedItem = element;
                            ElementBeingDragged = element;
                            UpdateOffsets(ElementBeingDragged);
                            var polygon = GetPolygon(element);
                            if (polygon != null)
                            {
                                // Removing and re-adding the element moves it to the end of the
                                // children so it draws above its siblings.
                                Owner.Children.Remove(element);
                                Owner.Children.Add(element);
                                IsActiveShapeSelected = true;
                            }
                        }
                    }
                }
                else if (Owner.SelectedItem != null)
                {
                    Owner.SelectedItem = null;
                    IsActiveShapeSelected = false;
                    ElementBeingDragged = null;
                    ClearSelections(false);
                    InitializeNewPolygon();
                }
                else
                {
                    IsActiveShapeSelected = false;
                    ElementBeingDragged = null;
                    InitializeNewPolygon();
                }
                Owner.Focus();
            }
        }

        /// <summary> Removes the shape described by shape. </summary>
        /// <param name="shape"> The shape. </param>
        public override void RemoveShape(UIElement shape)
        {
            if (shape != null)
            {
                // Children are rebuilt without every element sharing the shape's Uid, so
                // duplicates with the same Uid are removed too.
                var temp = Owner.Children.Cast<UIElement>().Where(child => !child.Uid.Equals(shape.Uid)).ToList();
                Owner.Children.Clear();

                foreach (var child in temp)
                {
                    Owner.Children.Add(child);
                }

                var shapeDispoable = shape as IDisposable;
                if (shapeDispoable != null)
                {
                    shapeDispoable.Dispose();
                }
                ClearSelections();
            }
        }

        /// <summary>
        ///     This method is call when the user creates a new shape in the sufrace editor.
        ///     The MapSurfaceEditorTool then tries to add this shape in the map.
        /// </summary>
        /// <param name="element"> The shape. </param>
        public void OnCreated(UIElement element)
        {
            if (element is Polygon)
            {
                // The polygon is not registered when it cannot be converted to coordinates.
                var polygon = ((Polygon)element).ToPolygon(MapOwner.MapEngine);
                if (polygon == null)
                {
                    return;
                }
                polygon.Name = Owner.AutoGenerateElementName();
                var cartesianShape = new CartesianShape(element, polygon);
                var guid = MapOwner.AddElement(cartesianShape);
                AddText(element as Shape, polygon.Name);
                // Drawing is finished, so the stored vertex coordinates are no longer needed for
                // realignment.
                m_initializingShapeCoordinates = null;
                MapOwner.OnElementCreated(guid, element, polygon);
            }
        }

        /// <summary> This method is called when the shape has been resized </summary>
        /// <param name="isInProgress"> true if it's a progress resize notification, false otherwise </param>
        public void OnModified(bool isInProgress)
        {
            Polygon polygon = GetPolygon();
            if (polygon == null)
            {
                return;
            }

            // Only shapes registered as regions are updated; others are ignored.
            var guid = MapOwner.GetRegion(polygon);
            if (guid != Guid.Empty)
            {
                var oldPolygon = MapOwner.Regions[guid].Polygon;
                var newPolygon = polygon.ToPolygon(MapOwner.MapEngine, guid);
                if (newPolygon == null)
                {
                    return;
                }
                // The region keeps its existing name, since the name is not recalculated from
                // pixels.
                newPolygon.Name = oldPolygon.Name;
                AddText(polygon, newPolygon.Name);
                MapOwner.Regions[guid] = new CartesianShape(polygon, newPolygon);
                MapOwner.OnElementModified(guid, polygon, newPolygon);
            }
        }

        /// <summary> Processes the mouse up. </summary>
        /// <param name="e"> Mouse button event information. </param>
        public override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            if (!IsPolylineInitializing)
            {
                EndMapEdition();
            }
            base.OnPreviewMouseUp(e);
        }

        /// <summary>
        ///     Adding a new region to mapSurfaceEditor <see cref="Lantedor.Platform.Windows.Controls.Maps.MapTools.PolygonMapSurfaceEditorTool" />
        /// </summary>
        /// <param name="guid"> The unique ID </param>
        /// <param name="polygon"> The polygon </param>
        public void AddRegion(Guid guid, IPolygon polygon)
        {
            if (polygon == null)
            {
                return;
            }

            BeginMapEdition();
            var points = new List<Point>();

            foreach (XmlCoordinate xmlCoordinate in polygon)
            {
                Point? p = MapOwner.MapEngine.CoordinateToPixel(xmlCoordinate);

                if (p != null)
                {
                    points.Add(p.Value);
                }
            }

            // The region is drawn only when every coordinate converts to a pixel; one point off
            // the map skips the region, and edition still ends.
            if (points.Count == polygon.Count)
            {
                var newPoly = CreateItem() as Polyline;
                if (newPoly != null)
                {
                    newPoly.Points = new PointCollection(points);
                    Polygon shape = CloseShape(newPoly);
                    AddText(shape, polygon.Name);
                    MapOwner.AddElement(new CartesianShape(shape, polygon), guid);
                    ResetActivePolygon();
                }
            }
            MapOwner.EndMapEdition();
        }

        /// <summary>
        /// Adds a text shape to a specified shape <see cref="PolygonMapSurfaceEditorTool" />
        /// </summary>
        /// <param name="shape"> The shape. </param>
        /// <param name="text"> The text. </param>
        public void AddText(Shape shape, string text)
        {
            if (shape == null || Layer == null || text == null)
                return;



            var adorner = GetAdorner<PolygonTextShapeAdorner>(shape);

            if (adorner == null)
            {
                adorner = new PolygonTextShapeAdorner(shape);
                Layer.Add(adorner);
            }

            shape.SetValue(TextShapeAdorner.TextProperty, text);
        }

        /// <summary> Adjust the pixels of the shape according to the new position of the map </summary>
        /// <param name="region"> The XmlRegion of the shape to adjust </param>
        /// <param name="mapEngine"> The current map engine </param>
        public void AdjustPixelsRelativeToMapEngine(CartesianShape region, IMapEngine mapEngine)
        {
            // A null region throws; shapes that are not polygons are left unchanged.
            if (region == null)
                throw new ArgumentNullException();
            if (region.Shape is Polygon)
            {
                var polygon = (Polygon)region.Shape;
                var points = new List<Point>();

                foreach (XmlCoordinate point in region.Polygon)
                {
                    // Latitude and longitude are swapped relative to the stored coordinate: Y goes
                    // first and X second.
                    Point? pixelConversion = mapEngine.CoordinateToPixel(new Coordinate(point.Y, point.X));

                    // Coordinates that fail to convert are dropped, so the drawn polygon may have
                    // fewer vertices than the region.
                    if (pixelConversion != null)
                    {
                        points.Add(pixelConversion.Value);
                    }
                }

                polygon.Points = new PointCollection(points);
                region.Shape.InvalidateVisual();
            }
        }

        /// <summary> Begin the edition of the map custom element. </summary>
        /// <seealso cref="M:Lantedor.Platform.Windows.Controls.Maps.MapTools.Interfaces.IMapSurfaceEditorTool.BeginMapEdition()" />
        public void BeginMapEdition()
        {
            MapOwner.Background = Brushes.Transparent;
            if (!MapOwner.IsPanning)
            {
                MapOwner.Cursor = Cursors.Cross;
            }
        }
        /// <summary> Ends map edition. </summary>
        /// <seealso cref="M:Lantedor.Platform.Windows.Controls.Maps.MapTools.Interfaces.IMapSurfaceEditorTool.EndMapEdition()" />
        public void EndMapEdition()
        {
            MapOwner.CreateElementType = null;
            MapOwner.Background = null;
            MapOwner.Cursor = Cursors.Arrow;
        }

        /// <summary>
        ///     This method is called to refresh all the regions in the customer element
        /// </summary>
        public void RefreshSurface()
        {
            if (MapOwner.MapEngine == null)
                return;

            // Every registered region is re-projected to pixels for the current map view.
            foreach (var region in MapOwner.m_regions.Values)
                AdjustPixelsRelativeToMapEngine(region, MapOwner.MapEngine);

            if (IsPolylineInitializing && m_initializingShapeCoordinates != null)
            {
                ActivePolyline.Points = new PointCollection(m_initializingShapeCoordinates.Select(coordinate =>
                {
                    Point? point = MapOwner.MapEngine.CoordinateToPixel(coordinate);
                    // A vertex that fails to convert is placed at the origin (0,0).
                    return point ?? new Point();
                }));

                int lastPointIndex = ActivePolyline.Points.Count - 1;
                if (lastPointIndex >= 0)
                {
                    // The last point follows the mouse, so the edge being drawn still ends at the
                    // cursor after the map moves.
                    ActivePolyline.Points[lastPointIndex] = Mouse.GetPosition(MapOwner);
                }
            }
        }

        protected override void AddPointToPolygon(Polyline activePolygon)
        {
            base.AddPointToPolygon(activePolygon);
            // The coordinates are refreshed after every new vertex so a later pan or zoom keeps
            // the drawing aligned.
            UpdateInitializingShapeCoordinatePoints();
        }

        protected override void InitializeNewPolygon()
        {
            base.InitializeNewPolygon();
            UpdateInitializingShapeCoordinatePoints();
        }

        /// <summary>
        ///     Updates the initializing shape coordinate points. This should be called everytime we successfully create a new
        ///     vertex for our new shape. This is done so that we can resize the map by a small margin without altering our new
        ///     shape.
        /// </summary>
        private void UpdateInitializingShapeCoordinatePoints()
        {
            if (MapOwner != null && MapOwner.MapEngine != null && IsPolylineInitializing)
            {
                // Every pixel vertex is stored as a geographic coordinate, replacing the earlier
                // list.
                m_initializingShapeCoordinates = ActivePolyline.Points.Select(point => MapOwner.MapEngine.PixelToCoordinate(point)).ToList();
            }
        }
    }
}
