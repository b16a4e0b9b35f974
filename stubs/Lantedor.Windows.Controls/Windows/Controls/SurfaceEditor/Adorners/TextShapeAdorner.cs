// Stand-in for Lantedor.Windows.Controls.SurfaceEditor.Adorners.TextShapeAdorner (host platform's label drawn over a shape of a surface editor, assembly Lantedor.Windows.Controls).
using System.Globalization;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Lantedor.Windows.Controls.SurfaceEditor.Adorners
{
    public abstract class TextShapeAdorner : Adorner
    {
        /// <summary>The label of a shape (attached to the shape); the adorner draws it.</summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.RegisterAttached("Text", typeof(string), typeof(TextShapeAdorner),
            new FrameworkPropertyMetadata(null, OnTextChanged));

        protected TextShapeAdorner(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        /// <summary>Where the centre of the label goes, in the adorned element's coordinates.</summary>
        protected abstract Point GetTextCenter();

        protected override void OnRender(DrawingContext drawingContext)
        {
            string text = (string)AdornedElement.GetValue(TextProperty);
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            var formattedText = new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, new Typeface("Segoe UI"), 12, Brushes.Black, 1.0);
            Point center = GetTextCenter();
            drawingContext.DrawText(formattedText, new Point(center.X - formattedText.Width / 2, center.Y - formattedText.Height / 2));
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The adorners of the shape redraw with the new label.
            UIElement element = d as UIElement;
            AdornerLayer layer = element != null ? AdornerLayer.GetAdornerLayer(element) : null;
            layer?.Update(element);
        }
    }
}
