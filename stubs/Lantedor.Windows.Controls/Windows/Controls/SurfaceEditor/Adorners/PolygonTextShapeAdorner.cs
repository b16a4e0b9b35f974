// Stand-in for Lantedor.Windows.Controls.SurfaceEditor.Adorners.PolygonTextShapeAdorner (host platform's label drawn at the middle of a polygon, assembly Lantedor.Windows.Controls).
using System.Linq;
using System.Windows;
using System.Windows.Shapes;

namespace Lantedor.Windows.Controls.SurfaceEditor.Adorners
{
    public class PolygonTextShapeAdorner : TextShapeAdorner
    {
        public PolygonTextShapeAdorner(Shape shape) : base(shape)
        {
        }

        /// <summary>The mean of the polygon's points, or the middle of the shape when it has none.</summary>
        protected override Point GetTextCenter()
        {
            Polygon polygon = AdornedElement as Polygon;
            if (polygon != null && polygon.Points.Count > 0)
            {
                return new Point(polygon.Points.Average(p => p.X), polygon.Points.Average(p => p.Y));
            }
            FrameworkElement element = (FrameworkElement)AdornedElement;
            return new Point(element.ActualWidth / 2, element.ActualHeight / 2);
        }
    }
}
