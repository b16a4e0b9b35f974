using System.Windows;
using System.Windows.Media;

namespace Lantedor.Platform.Maps.Extensions
{
    /// <summary>
    /// Point extentions
    /// </summary>
    public static class PointExtensions
    {
        /// <summary>
        /// Rotate a point around another
        /// </summary>
        /// <param name="pointToRotate">Point to rotate</param>
        /// <param name="centerPoint">Center point to rotate around</param>
        /// <param name="angle">Angle of rotation</param>
        public static Point Rotate(this Point pointToRotate, Point centerPoint, double angle)
        {
            // RotateAt takes the angle in degrees and rotates about the given center, so the
            // center point itself maps to itself.
            var matrix = Matrix.Identity;
            matrix.RotateAt(angle, centerPoint.X, centerPoint.Y);
            // For example, (1,0) rotated 90 degrees about (0,0) gives about (0,1).
            return pointToRotate * matrix;
        }
    }
}
