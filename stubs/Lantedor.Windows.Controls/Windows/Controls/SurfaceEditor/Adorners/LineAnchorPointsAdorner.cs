// Stand-in for Lantedor.Windows.Controls.SurfaceEditor.Adorners.LineAnchorPointsAdorner (host platform's anchor points at both ends of a line being edited, assembly Lantedor.Windows.Controls).
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Shapes;

namespace Lantedor.Windows.Controls.SurfaceEditor.Adorners
{
    public class LineAnchorPointsAdorner : Adorner
    {
        public LineAnchorPointsAdorner(UIElement adornedElement, Line line) : base(adornedElement)
        {
            AdornedShape = line;
        }

        /// <summary>The line whose end points the anchors move.</summary>
        public Line AdornedShape { get; }

        /// <summary>Raised when an anchor point was moved.</summary>
        public event EventHandler AdornersMoved;

        protected virtual void OnAdornersMoved()
        {
            AdornersMoved?.Invoke(this, EventArgs.Empty);
        }
    }
}
