using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.MapObjects;

namespace Lantedor.Platform.Maps.Items
{
    /// <summary>
    /// LineShapeItem
    /// </summary>
    public class LineShapeItem : ShapeItem
    {
        /// <summary>
        /// Gets a value indicating whether show notification on mouse over.
        /// </summary>
        /// <value>
        /// <c>true</c> if show notification on mouse over; otherwise, <c>false</c>.
        /// </value>
        public override bool ShowNotificationOnMouseOver
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is editing.
        /// </summary>
        /// <value>The value indicating whether this instance is editing.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsEditing { get; set; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public override Guid Type
        {
            get { return EntityTypeId.Line; }
        }

        /// <summary>
        /// Gets the inner line.
        /// </summary>
        public Line InnerLine
        {
            get { return Shape as Line; }
        }

        /// <summary>
        /// Gets a value indicating whether support identities.
        /// </summary>
        /// <value>
        /// The value indicating whether support identities.
        /// </value>
        public override bool SupportsIdentity
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether support links.
        /// </summary>
        /// <value>
        /// The value indicating whether support links.
        /// </value>
        public override bool SupportsLinks
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to use default bounds.
        /// </summary>
        public override bool UseDefaultBounds
        {

            get
            {
                return false;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LineShapeItem"/> class.
        /// </summary>
        public LineShapeItem()
            : base(null, new Line())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LineShapeItem"/> class.
        /// </summary>
        /// <param name="line">The line.</param>
        public LineShapeItem(MOLine line)
            : base(line, new Line())
        {
        }

        /// <summary>
        /// Repositions the specified map engine.
        /// </summary>
        /// <param name="mapEngine">The map engine.</param>
        public override void Reposition(IMapEngine mapEngine)
        {
            var list = GetPoints();
            // Only a stored pair of exactly two coordinates is projected. Any other count, or no
            // engine, leaves the line where it was.
            if (list != null && list.Count == 2 && mapEngine != null)
            {
                var point1 = mapEngine.CoordinateToPixel(new Coordinate(list[0]));
                var point2 = mapEngine.CoordinateToPixel(new Coordinate(list[1]));
                if (point1 != null && point2 != null)
                {
                    var line = InnerLine;
                    // double.Equals treats NaN as equal to NaN, unlike ==, so this catches a
                    // failed projection. An endpoint whose projection has a NaN keeps its old
                    // pixel position. The other endpoint is still updated on its own.
                    if (!point1.Value.X.Equals(double.NaN))
                    {
                        if (!point1.Value.Y.Equals(double.NaN))
                        {
                            line.X1 = point1.Value.X;
                            line.Y1 = point1.Value.Y;
                        }
                    }
                    if (!point2.Value.X.Equals(double.NaN))
                    {
                        if (!point2.Value.Y.Equals(double.NaN))
                        {
                            line.X2 = point2.Value.X;
                            line.Y2 = point2.Value.Y;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the position.
        /// </summary>
        /// <param name="mapEngine">The map engine.</param>
        public override void SetPosition(IMapEngine mapEngine)
        {
            if (mapEngine == null)
            {
                return;
            }

            var line = Shape as Line;
            PointCollection points = null;

            if (line != null)
            {
                // All four ends at zero are the defaults of a new Line, taken to mean it was never
                // placed. It is first projected from the stored coordinates so the pixel pair
                // below is real. A line really drawn at the pixel origin also takes this path.
                if (line.X1.Equals(0.0) && line.X2.Equals(0.0) && line.Y1.Equals(0.0) && line.Y2.Equals(0.0))
                {
                    Reposition(mapEngine);
                }

                // These are pixel positions, start point first. The overload below turns them back
                // into coordinates.
                points = new PointCollection {new Point(line.X1, line.Y1), new Point(line.X2, line.Y2)};
            }

            if (points == null || !points.Any())
            {
                return;
            }

            SetPosition(mapEngine, points);
        }

        /// <summary>
        /// Sets the position.
        /// </summary>
        /// <param name="mapEngine">The map engine.</param>
        /// <param name="points">The points.</param>
        public override void SetPosition(IMapEngine mapEngine, PointCollection points)
        {
            if (mapEngine == null)
            {
                return;
            }

            // The base runs first with the same pixel points. The coordinate fields are then
            // overwritten here.
            base.SetPosition(mapEngine, points);

            // Exactly points[0] and points[1] are read. A collection with fewer than two points
            // throws. Any extra points are ignored.
            var firstCoordinate = mapEngine.PixelToCoordinate(points[0]);
            var secondPoint = mapEngine.PixelToCoordinate(points[1]);
            // The item's own position is the plain average of the two ends. For example,
            // longitudes 10 and 20 with latitudes 40 and 50 give 15, 45.
            Longitude = (firstCoordinate.Longitude + secondPoint.Longitude) / 2;
            Latitude = (firstCoordinate.Latitude + secondPoint.Latitude) / 2;

            // Points is refilled in place, keeping the same list instance. GetPoints hands out
            // that instance, and Reposition reads it back.
            Points.Clear();
            // Each stored Point holds X = longitude and Y = latitude, not pixels. Reposition
            // builds its Coordinate from these pairs.
            Points.Add(new Point(firstCoordinate.Longitude, firstCoordinate.Latitude));
            Points.Add(new Point(secondPoint.Longitude, secondPoint.Latitude));
        }

        /// <summary>
        /// Gets the bounds.
        /// </summary>
        /// <returns>The bounds of the MapItem.</returns>
        public override Rect GetBounds()
        {
            var innerLine = Shape as Line;
            if (innerLine != null)
            {
                // The box is taken from the pixel ends whatever their order. For example, X1 = 50
                // and X2 = 10 give x = 10 and width = 40.
                var x = Math.Min(innerLine.X1, innerLine.X2);
                var y = Math.Min(innerLine.Y1, innerLine.Y2);
                var width = Math.Abs(Math.Max(innerLine.X1, innerLine.X2) - x);
                var height = Math.Abs(Math.Max(innerLine.Y1, innerLine.Y2) - y);

                return new Rect(x, y, width, height);
            }

            // Only reached when Shape is not a Line. An empty Rect is returned rather than a
            // zero-size box at the origin.
            return Rect.Empty;
        }

        /// <summary>
        /// Gets the points for the specified <see cref="IMapItem"/>.
        /// </summary>
        /// <param name="recalculate">if set to <c>true</c> recalculates the points.</param>
        /// <returns>
        /// The points for the specified <see cref="IMapItem"/>.
        /// </returns>
        public override List<Point> GetPoints(bool recalculate = false)
        {
            // The recalculate flag is not used. The live list is returned, so changes made by a
            // caller change this item's stored coordinates.
            return Points;
        }

        /// <summary>
        /// Creates the map object.
        /// </summary>
        /// <returns>The new map object.</returns>
        protected override IMapObject CreateMapObject()
        {
            return new MOLine();
        }

        /// <summary>
        /// When overridden in a derived class, participates in rendering operations that are directed by the layout system.
        /// The rendering instructions for this element are not used directly when this method is invoked, and are instead
        /// preserved for later asynchronous use by layout and drawing.
        /// </summary>
        /// <param name="arrangeBounds">The final area within the parent that the object should use to arrange itself and its children.</param>
        /// <returns>
        /// The actual size that is used after the element is arranged in layout.
        /// </returns>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // The base arrange still runs so the inner shape is laid out. The result is discarded.
            base.ArrangeOverride(arrangeBounds);

            // The item claims the whole area offered, so the line's pixel ends stay relative to
            // the full overlay.
            return arrangeBounds;
        }

        /// <summary>
        /// Measures the overriden.
        /// </summary>
        /// <param name="constraint">The constraint.</param>
        protected override Size MeasureOverride(Size constraint)
        {
            // The base measure still runs so children get measured, even when its size is replaced
            // below.
            var measure = base.MeasureOverride(constraint);

            var parent = VisualParent as UIElement;
            if (parent != null)
            {
                // Desired size becomes the parent's rendered size, so the item spans its parent's
                // area. Before the parent has rendered, this can be zero.
                return parent.RenderSize;
            }

            return measure;
        }
    }
}
