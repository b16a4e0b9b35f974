// Stand-in for the host platform's vector shape provider (Lantedor.Platform.Resources.ShapeProvider). The shapes' paths
// are not in this tree: every shape draws as an empty geometry.
using System.Windows.Media;
using Lantedor.Sentinel.Common.Enumerations.Images;

namespace Lantedor.Platform.Resources
{
    public static class ShapeProvider
    {
        public static System.Windows.Media.Geometry GetGeometry(Shape shape)
        {
            return System.Windows.Media.Geometry.Empty;
        }

        /// <summary>The shape drawn in a square of that size, filled with the brush.</summary>
        public static ImageSource GetImageSource(Shape shape, double size, Brush brush)
        {
            return GetGeometry(shape).GetImageSource((int)size, brush);
        }
    }
}
