// Stand-in for Lantedor.Windows.Controls.SurfaceEditor.Adorners.CircleTextShapeAdorner (host platform's label drawn at the centre of a circle, assembly Lantedor.Windows.Controls).
using System.Windows;
using System.Windows.Shapes;

namespace Lantedor.Windows.Controls.SurfaceEditor.Adorners
{
    public class CircleTextShapeAdorner : TextShapeAdorner
    {
        private readonly Ellipse m_ellipse;

        public CircleTextShapeAdorner(Shape shape) : this(shape, shape as Ellipse)
        {
        }

        public CircleTextShapeAdorner(Shape shape, Ellipse ellipse) : base(shape)
        {
            m_ellipse = ellipse;
        }

        /// <summary>The centre of the circle (or of the shape when there is no circle).</summary>
        protected override Point GetTextCenter()
        {
            FrameworkElement circle = (FrameworkElement)m_ellipse ?? (FrameworkElement)AdornedElement;
            Point center = new Point(circle.ActualWidth / 2, circle.ActualHeight / 2);
            return circle == AdornedElement ? center : circle.TranslatePoint(center, AdornedElement);
        }
    }
}
