// Stand-in for the host platform's vector shape helpers (Lantedor.Platform.Resources): a shape drawn as a square image.
using System.Windows;
using System.Windows.Media;

namespace Lantedor.Platform.Resources
{
    public static class GeometryExtensions
    {
        /// <summary>The shape filled with <paramref name="brush"/>, as an image <paramref name="size"/> units square.</summary>
        public static ImageSource GetImageSource(this System.Windows.Media.Geometry geometry, int size, Brush brush)
        {
            var drawing = new DrawingGroup();
            // A transparent square sets the image's bounds, so every shape comes out the same size.
            drawing.Children.Add(new GeometryDrawing(Brushes.Transparent, null, new RectangleGeometry(new Rect(0, 0, size, size))));
            if (geometry != null && !geometry.IsEmpty())
            {
                var bounds = geometry.Bounds;
                double scale = size / System.Math.Max(bounds.Width, bounds.Height);
                var shape = geometry.Clone();
                shape.Transform = new MatrixTransform(scale, 0, 0, scale, -bounds.X * scale, -bounds.Y * scale);
                drawing.Children.Add(new GeometryDrawing(brush, null, shape));
            }
            var image = new DrawingImage(drawing);
            image.Freeze();
            return image;
        }
    }
}
