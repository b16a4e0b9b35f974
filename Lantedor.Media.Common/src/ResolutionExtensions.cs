using System.Drawing;
using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Media.Common;

/// <summary>
/// Media player specific <see cref="Resolution"/> extensions.
/// </summary>
public static class ResolutionExtensions
{
    /// <summary>
    /// Converts a <param name="res"/> to <see cref="Size"/> type.
    /// </summary>
    public static Size ToDrawingSize(this in Resolution res)
    {
        // Copies width and height unchanged.
        return new Size(res.Width, res.Height);
    }

    /// <summary>
    /// Converts a <param name="res"/> to <see cref="Size"/> type.
    /// </summary>
    public static System.Windows.Size ToWindowsSize(this in Resolution res)
    {
        return new System.Windows.Size(res.Width, res.Height);
    }

    /// <summary>
    /// Converts a <param name="size"/> to <see cref="Resolution"/> type.
    /// </summary>
    public static Resolution ToResolution(this Size size)
    {
        return new Resolution(size.Width, size.Height);
    }

    /// <summary>
    /// Converts a <param name="size"/> to <see cref="Resolution"/> type.
    /// </summary>
    public static Resolution ToResolution(this System.Windows.Size size)
    {
        // Fractions are truncated, not rounded: 1919.9 x 1079.5 becomes 1919 x 1079.
        return new Resolution((int)size.Width, (int)size.Height);
    }

    /// <summary>
    /// Rotates the reference frame of the resolution, if needed for instance when drawing bounding box.
    /// </summary>
    /// <param name="res">The resolution.</param>
    /// <param name="rotation">Rotation in degree.</param>
    public static Resolution Rotate(this in Resolution res, VideoRotation rotation)
    {
        // Only quarter turns swap axes: 90 or 270 degrees turns 1920x1080 into 1080x1920, while 0
        // or 180 keep it.
        if (rotation.Angle % 180 != 0)
        {
            return new Resolution(res.Height, res.Width);
        }

        return res;
    }

    /// <summary>
    /// Computes the desired size of the video content if cropping is needed.
    /// </summary>
    public static Size Crop(this CropDimension cropDimension, Size size)
    {
        // Subtracts the total crop per axis: 1920x1080 cropped by 16 and 8 gives 1904x1072.
        // Nothing stops a crop larger than the size giving negative values.
        return new Size(size.Width - cropDimension.Horizontal, size.Height - cropDimension.Vertical);
    }
}
