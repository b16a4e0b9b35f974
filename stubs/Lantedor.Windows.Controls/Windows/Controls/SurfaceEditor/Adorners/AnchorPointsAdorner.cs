// Stand-in for Lantedor.Windows.Controls.SurfaceEditor.Adorners.AnchorPointsAdorner (host platform's anchor points around a circle being edited, assembly Lantedor.Windows.Controls).
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Lantedor.Windows.Controls.SurfaceEditor.Adorners
{
    public class AnchorPointsAdorner : Adorner
    {
        private const double AnchorSize = 6;
        private readonly Ellipse m_ellipse;

        public AnchorPointsAdorner(UIElement adornedElement, Ellipse ellipse) : base(adornedElement)
        {
            m_ellipse = ellipse;
        }

        /// <summary>Raised when an anchor point was moved.</summary>
        public event EventHandler AdornersMoved;

        protected virtual void OnAdornersMoved()
        {
            AdornersMoved?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Draws a square anchor at the top, right, bottom and left of the circle.</summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            FrameworkElement circle = (FrameworkElement)m_ellipse ?? (FrameworkElement)AdornedElement;
            double width = circle.ActualWidth;
            double height = circle.ActualHeight;
            Point[] anchors = { new Point(width / 2, 0), new Point(width, height / 2), new Point(width / 2, height), new Point(0, height / 2) };
            var pen = new Pen(Brushes.Black, 1);
            foreach (Point anchor in anchors)
            {
                Point position = circle == AdornedElement ? anchor : circle.TranslatePoint(anchor, AdornedElement);
                drawingContext.DrawRectangle(Brushes.White, pen, new Rect(position.X - AnchorSize / 2, position.Y - AnchorSize / 2, AnchorSize, AnchorSize));
            }
        }
    }
}
