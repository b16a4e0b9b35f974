// Stand-in for Lantedor.Windows.Controls.SurfaceEditor.Adorners.ConnectionPointAdorner (host platform's centre point of a circle being drawn, assembly Lantedor.Windows.Controls).
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Lantedor.Windows.Controls.SurfaceEditor.Adorners
{
    public class ConnectionPointAdorner : Adorner
    {
        private const double PointRadius = 3;
        private readonly Ellipse m_ellipse;

        public ConnectionPointAdorner(UIElement adornedElement, Ellipse ellipse) : base(adornedElement)
        {
            m_ellipse = ellipse;
            IsHitTestVisible = false;
        }

        /// <summary>Draws a dot at the centre of the circle.</summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            FrameworkElement circle = (FrameworkElement)m_ellipse ?? (FrameworkElement)AdornedElement;
            Point center = new Point(circle.ActualWidth / 2, circle.ActualHeight / 2);
            if (circle != AdornedElement)
            {
                center = circle.TranslatePoint(center, AdornedElement);
            }
            drawingContext.DrawEllipse(Brushes.Black, null, center, PointRadius, PointRadius);
        }
    }
}
