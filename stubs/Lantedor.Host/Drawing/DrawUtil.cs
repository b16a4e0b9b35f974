// Stand-in for the host platform's drawing helpers (Lantedor.Drawing.DrawUtil).
using System;
using System.Windows;

namespace Lantedor.Drawing
{
    public static class DrawUtil
    {
        /// <summary>The largest size of <paramref name="size"/>'s aspect ratio that fits in <paramref name="maxSize"/>.</summary>
        public static Size SizeRectWithConstantAspectRatio(Size size, Size maxSize)
        {
            double factor = Math.Min(maxSize.Width / size.Width, maxSize.Height / size.Height);
            return new Size(size.Width * factor, size.Height * factor);
        }

        /// <summary>The image scaled, aspect ratio kept, to the largest size that fits in <paramref name="maxSize"/>.</summary>
        public static System.Windows.Media.Imaging.BitmapSource SizeImageWithConstantAspectRatio(System.Windows.Media.Imaging.BitmapSource image, Size maxSize)
        {
            Size size = SizeRectWithConstantAspectRatio(new Size(image.Width, image.Height), maxSize);
            var scaled = new System.Windows.Media.Imaging.TransformedBitmap(image,
                new System.Windows.Media.ScaleTransform(size.Width / image.Width, size.Height / image.Height));
            scaled.Freeze();
            return scaled;
        }
    }
}
