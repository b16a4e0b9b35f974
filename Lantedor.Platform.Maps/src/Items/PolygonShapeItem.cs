using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Windows.Controls.SurfaceEditor.Adorners;

namespace Lantedor.Platform.Maps.Items
{
    using Polygon = System.Windows.Shapes.Polygon;
    /// <summary>
    /// This class represents polygon items in the map.
    /// </summary>
    public class PolygonShapeItem : ShapeItem
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsEditing { get; set; }
        public override bool ShowNotificationOnMouseOver => true;

        /// <summary>
        /// Gets or sets the text of the polygon shape.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets the type of the map visual item.
        /// </summary>
        public override Guid Type => EntityTypeId.Polygon;

        public override bool UseDefaultBounds => false;

        private bool m_isZooming;

        /// <summary>
        /// Initializes a new instance of the <see cref="PolygonShapeItem"/> class.
        /// </summary>
        public PolygonShapeItem()
            : base(null, new Polyline())
        {
        }

        public PolygonShapeItem(MOPolygon polygon)
            : base(polygon, polygon.IsPolyline ? new Polyline() : new Polygon())
        {
            Text = polygon.Text;
        }

        /// <summary>
        /// Called when disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribes before the base dispose, while MapEngine still refers to the engine the
            // handlers were attached to.
            UnsubscribeMapEngine();
            base.Dispose(disposing);
        }

        private void OnMapEngineZoomEnded(object sender, EventArgs e)
        {
            m_isZooming = false;
        }

        private void OnMapEngineZooming(object sender, EventArgs e)
        {
            m_isZooming = true;
        }

        /// <summary>
        /// Adds the point.
        /// </summary>
        /// <param name="newPoint">The new point.</param>
        public void AddPoint(Point newPoint)
        {
            if (Shape is Polyline poly)
            {
                // A point already on the line is ignored, so clicking the same pixel twice adds no
                // zero-length segment.
                if (poly.Points.Contains(newPoint))
                {
                    return;
                }

                poly.Points.Add(newPoint);
            }
        }

        /// <summary>
        /// Adds a text.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="text">The text.</param>
        public void AddText(Shape shape, string text)
        {
            // A missing layer or text means no label is drawn; a null Text therefore leaves any
            // existing adorner showing its old text.
            if (shape == null || Layer == null || text == null)
            {
                return;
            }

            // Check if the shape contains a text adorner
            bool addToLayer = false;
            // At most one text adorner is kept per shape; it is reused on every reposition instead
            // of stacking new ones on the layer.
            var adorner = GetAdorner<PolygonTextShapeAdorner>(shape);
            if (adorner == null)
            {
                addToLayer = true;
                adorner = new PolygonTextShapeAdorner(shape);
                Layer.Add(adorner);
            }

            // Set the text property
            shape.SetValue(TextShapeAdorner.TextProperty, text);

            // Update the adorner visual (we have to update layout if we just created the first time)
            if (addToLayer)
            {
                // A new adorner needs a layout pass before it can place its text; an existing one
                // only needs a redraw.
                adorner.UpdateLayout();
                adorner.IsClipEnabled = true;
            }
            else
            {
                adorner.InvalidateVisual();
            }
        }

        /// <summary>
        /// Gets the bounding rect of the shape.
        /// </summary>
        public override Rect GetBounds()
        {
            var result = Rect.Empty;

            if (Shape != null)
            {
                // ReSharper disable once PossibleInvalidCastException
                var points = Shape is Polyline ? (Shape as Polyline).Points
                    : Shape is Polygon polygon ? polygon.Points
                    : new PointCollection();
                if (points != null && points.Any())
                {
                    // Bounds come from the drawn pixel points, not the stored coordinates. For
                    // points (10,40), (30,20), (25,50) the rect is left 10, top 20, width 20,
                    // height 30.
                    double left = points.Min(p => p.X);
                    double top = points.Min(p => p.Y);
                    double width = points.Max(p => p.X) - left;
                    double height = points.Max(p => p.Y) - top;

                    result = new Rect(left, top, width, height);
                }
            }

            return result;
        }

        public override List<Point> GetPoints(bool recalculate)
        {
            // The recalculate flag is ignored; the stored coordinate list is returned as is.
            return Points;
        }

        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="mapInstance">The map instance.</param>
        public override void Initialize(IWorkspace workspace, IMapInstance mapInstance)
        {
            base.Initialize(workspace, mapInstance);
            // Zoom events are subscribed only after the base sets up the map engine; if it is null
            // here the item never learns of zooms.
            SubscribeMapEngine();
        }

        /// <summary>
        /// Repositions the shape.
        /// </summary>
        /// <param name="mapEngine">The map engine.</param>
        public override void Reposition(IMapEngine mapEngine)
        {
            // Validate
            if (mapEngine == null)
            {
                return;
            }

            // Get its points path
            var points = GetPoints();
            if (points == null || points.Count == 0)
            {
                return;
            }

            // Reposition the points
            var newPoints = new List<Point>();
            foreach (var point in points)
            {
                // Stored points hold longitude in X and latitude in Y, so the coordinate is built
                // as (Y, X); swapping them would mirror the shape across the diagonal.
                var localPoint = mapEngine.CoordinateToPixel(new Coordinate(point.Y, point.X));
                // Points the engine cannot project are dropped, so the drawn shape may have fewer
                // corners than the stored one.
                if (localPoint != null)
                {
                    newPoints.Add(localPoint.Value);
                }
            }

            // Update the shape points.
            if (Shape is Polygon polygon)
            {
                polygon.Points = new PointCollection(newPoints);
            }
            else if (Shape is Polyline polyline)
            {
                polyline.Points = new PointCollection(newPoints);
            }

            // Update text position
            AddText(Shape, Text);

            // Invalidate our previously cached DbGeometry
            ClearCachedDbGeometry();
        }

        /// <summary>
        /// Sets the position of the shape.
        /// </summary>
        /// <param name="mapEngine"> The map engine.</param>
        public override void SetPosition(IMapEngine mapEngine)
        {
            var shape = Shape;
            if (mapEngine == null)
            {
                return;
            }

            var points = shape is Polyline ? (shape as Polyline).Points
                : shape is Polygon ? (shape as Polygon).Points
                : new PointCollection();
            if (points == null || !points.Any())
            {
                return;
            }

            SetPosition(mapEngine, points);
        }

        /// <summary>
        /// Sets the position of the shape with Pixel Points
        /// </summary>
        /// <param name="mapEngine">The map engine.</param>
        /// <param name="points">The points.</param>
        public override void SetPosition(IMapEngine mapEngine, PointCollection points)
        {
            if (mapEngine == null)
            {
                return;
            }

            // While the map is zooming, converting every pixel point is not reliable,
            // so only the last point is updated or added.

            base.SetPosition(mapEngine, points);
            // During a zoom only the last pixel point is converted back to a coordinate, so the
            // stored corners are not overwritten with values from an unsettled projection.
            if (m_isZooming)
            {
                // The last points are not correct, recalculate them only
                if (points.Count == Points.Count)
                {
                    // An empty collection gives the default point here, and with equal counts an
                    // empty Points list makes the index -1 and throws.
                    var location = mapEngine.PixelToCoordinate(points.LastOrDefault());
                    Points[Points.Count - 1] = new Point(location.Longitude, location.Latitude);
                }
                else
                {
                    var location = mapEngine.PixelToCoordinate(points.LastOrDefault());
                    Points.Add(new Point(location.Longitude, location.Latitude));
                }
            }
            else
            {
                // Outside a zoom every corner is rebuilt from the pixels, storing longitude as X
                // and latitude as Y to match what Reposition reads back.
                Points.Clear();
                foreach (var point in points)
                {
                    var location = mapEngine.PixelToCoordinate(point);
                    Points.Add(new Point(location.Longitude, location.Latitude));
                }
            }

            // Called after Points is updated so the label is placed from the current shape.
            AddText(Shape, Text);
        }

        /// <summary>
        /// Arranges the content of the control.
        /// </summary>
        /// <param name="arrangeBounds">The bounds.</param>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            base.ArrangeOverride(arrangeBounds);
            // The full offered size is returned so the shape canvas spans the whole map area,
            // whatever the base measured.
            return arrangeBounds;
        }

        /// <summary>
        /// Creates the map object related to the class.
        /// </summary>
        protected override IMapObject CreateMapObject()
        {
            return new MOPolygon();
        }

        /// <summary>
        /// Fills the map object.
        /// </summary>
        /// <param name="obj">The map object.</param>
        /// <param name="points">The points.</param>
        protected override void FillMapObject(IMapObject obj, List<Point> points)
        {
            base.FillMapObject(obj, points);

            if (obj is MOPolygon polygon)
            {
                // Sets the value.
                polygon.IsPolyline = IsPolyline;
                polygon.Text = Text;
            }
        }

        /// <summary>
        /// Measures the desired layout size of the control.
        /// </summary>
        /// <param name="constraint">The constraint.</param>
        protected override Size MeasureOverride(Size constraint)
        {
            var size = base.MeasureOverride(constraint);
            // The item takes its parent's rendered size so pixel points line up with the map
            // surface.
            return VisualParent is UIElement elt ? elt.RenderSize : size;
        }

        private void SubscribeMapEngine()
        {
            if (MapEngine != null)
            {
                MapEngine.EndZoom += OnMapEngineZoomEnded;
                // Zooming sets the flag and EndZoom clears it; SetPosition relies on this pair to
                // choose partial or full updates.
                MapEngine.Zooming += OnMapEngineZooming;
            }
        }

        private void UnsubscribeMapEngine()
        {
            if (MapEngine != null)
            {
                MapEngine.EndZoom -= OnMapEngineZoomEnded;
                MapEngine.Zooming -= OnMapEngineZooming;
            }
        }
    }
}
