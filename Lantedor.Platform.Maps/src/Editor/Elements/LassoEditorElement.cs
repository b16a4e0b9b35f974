using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Lantedor.Platform.Maps.Editor.Elements
{
    using Geometry = System.Windows.Media.Geometry;
    /// <summary>
    /// Element to draw lasso.
    /// </summary>
    public class LassoEditorElement : EditorElement
    {
        #region Fields
        /// <summary>
        /// This is a separate dependency property from the same-named one on
        /// RectangleEditorElement, so a style must target each type separately.
        /// </summary>
        public static readonly DependencyProperty DashStyleProperty =
            DependencyProperty.Register(
                "DashStyle",
                typeof(DashStyle),
                typeof(LassoEditorElement),
                new PropertyMetadata(DashStyles.Solid));

        public static readonly DependencyProperty StrokeThicknessProperty =
            DependencyProperty.Register(
                "StrokeThickness",
                typeof(double),
                typeof(LassoEditorElement),
                new PropertyMetadata(1.0));

        /// <summary>
        /// Holds the lasso points in canvas coordinates. The polyline itself is never added to the
        /// visual tree; OnRender draws the points.
        /// </summary>
        private readonly Polyline m_polyline;
        /// <summary>
        /// Null until the first UpdateDrawing call.
        /// </summary>
        private Geometry m_geometry;
        #endregion


        #region Properties
        /// <summary>
        /// Gets or sets the dash style.
        /// </summary>
        /// <value>
        /// The dash style.
        /// </value>
        public DashStyle DashStyle
        {
            get { return (DashStyle)GetValue(DashStyleProperty); }
            set { SetValue(DashStyleProperty, value); }
        }

        /// <summary>
        /// Gets the select geometry.
        /// </summary>
        /// <value>
        /// The select geometry.
        /// </value>
        public Geometry SelectGeometry { get { return m_geometry; } }

        /// <summary>
        /// Gets or sets the thickness of the stroke.
        /// </summary>
        /// <value>
        /// The thickness of the stroke.
        /// </value>
        public double StrokeThickness
        {
            get { return (double)GetValue(StrokeThicknessProperty); }
            set { SetValue(StrokeThicknessProperty, value); }
        }
        #endregion


        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="LassoEditorElement"/> class.
        /// </summary>
        public LassoEditorElement()
        {
            // Initializes a new instance of the Polyline class.
            m_polyline = new Polyline();
        }
        #endregion


        /// <summary>
        /// Sets the start position of the element.
        /// </summary>
        /// <param name="point">The start point.</param>
        public void SetStartPosition(Point point)
        {
            // Add first position when drawing start
            m_polyline.Points.Add(new Point(point.X, point.Y));
        }

        /// <summary>
        /// Updates the drawing.
        /// </summary>
        /// <param name="endPosition">The end position.</param>
        public override void UpdateDrawing(Point endPosition)
        {
            // Add every single moving as new position in the polyline
            m_polyline.Points.Add(new Point(endPosition.X, endPosition.Y));

            // calculate rectangle of polyline
            var minLeftPoint = m_polyline.Points.Select(i => i.X).Min();
            // The bounding box always has at least one point, because a point was added just
            // above. For example, points (10,20), (40,5) and (25,60) give X=10, Y=5, Width=30 and
            // Height=55.
            var maxLeftPoint = m_polyline.Points.Select(i => i.X).Max();
            var minTopPoint = m_polyline.Points.Select(i => i.Y).Min();
            var maxTopPoint = m_polyline.Points.Select(i => i.Y).Max();

            // Draw polyline in the smallest rectangle
            X = minLeftPoint;
            Y = minTopPoint;

            // Cal width and height of the element
            Width = Math.Abs(maxLeftPoint - minLeftPoint);
            Height = Math.Abs(maxTopPoint - minTopPoint);
            OnUpdated();
            // A new point inside the existing bounds leaves the size unchanged and would not
            // trigger a redraw, so the redraw is forced here.
            InvalidateVisual();

            // Rebuilt after every point. It stays in canvas coordinates, unlike the shifted points
            // used for rendering.
            RefreshSelectGeometry();
        }

        /// <summary>
        /// Gets lasso points.
        /// </summary>
        /// <returns>The lasso points</returns>
        public override List<Point> GetPoints()
        {
            // Returns a copy, so changes to the list do not alter the lasso.
            return m_polyline.Points.ToList();
        }
        #region Privates
        /// <summary>
        /// Renders the polygon or polyline.
        /// </summary>
        /// <param name="drawingContext">The drawing context.</param>
        /// <param name="brush">The brush.</param>
        /// <param name="pen">The pen.</param>
        /// <param name="points">The points.</param>
        /// <param name="fillRule">The fill rule.</param>
        /// <param name="drawPolygon">if set to <c>true</c> [draw polygon].</param>
        private void DrawPolygonOrPolyline(DrawingContext drawingContext, Brush brush, Pen pen, PointCollection points, FillRule fillRule, bool drawPolygon)
        {
            // Requires at least one point, because points[0] is read. The points must already be
            // in element-local coordinates.
            var geometry = new StreamGeometry { FillRule = fillRule };
            using (StreamGeometryContext stream = geometry.Open()) {
                // The figure is filled, and it is closed back to the first point only when
                // drawPolygon is true.
                stream.BeginFigure(points[0], true, drawPolygon);
                // Every segment is stroked, and joins are not smoothed.
                stream.PolyLineTo(points.Skip(1).ToArray(), true, false);
                stream.Close();
            }

            drawingContext.DrawGeometry(brush, pen, geometry);
        }

        /// <summary>
        /// When overridden in a derived class, participates in rendering operations that are directed by the layout system. 
        /// The rendering instructions for this element are not used directly when this method is invoked, and are 
        /// instead preserved for later asynchronous use by layout and drawing.
        /// </summary>
        /// <param name="drawingContext">The drawing instructions for a specific element. 
        /// This context is provided to the layout system.</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            //Draw the lasso line
            DrawPolygonOrPolyline(
                drawingContext,
                FillColor,
                new Pen(
                    StrokeColor,
                    StrokeThickness)
                {
                    DashStyle = DashStyle
                },
                new PointCollection(
                    m_polyline.Points.Select(p => new Point(p.X - X, p.Y - Y))),
                    FillRule.EvenOdd,
                    true);

            base.OnRender(drawingContext);
        }

        /// <summary>
        /// Refreshes the select geometry.
        /// </summary>
        private void RefreshSelectGeometry()
        {
            // Create path geometry
            var pathGeometry = new PathGeometry
            {
                FillRule = FillRule.EvenOdd
            };

            // Create path figure
            var pathFigure = new PathFigure
            {
                StartPoint = m_polyline.Points[0]
            };

            // Create polyline segment
            pathFigure.Segments.Add(new PolyLineSegment(m_polyline.Points.Skip(1).ToArray(), false));

            // Add path figure
            pathGeometry.Figures.Add(pathFigure);

            // EvenOdd means areas enclosed by a self-crossing lasso an even number of times count
            // as outside the selection. Segments are not stroked because the geometry is used only
            // for its area.
            m_geometry = pathGeometry;
        }
        #endregion
    }
}
