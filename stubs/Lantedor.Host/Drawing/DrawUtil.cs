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

        /// <summary>A copy of the image scaled, with its aspect ratio kept, to the largest size that fits in <paramref name="maxSize"/>.</summary>
        public static System.Drawing.Image SizeImageWithConstantAspectRatio(System.Drawing.Image image, System.Drawing.Size maxSize)
        {
            var size = SizeRectWithConstantAspectRatio(new Size(image.Width, image.Height), new Size(maxSize.Width, maxSize.Height));
            var result = new System.Drawing.Bitmap(Math.Max(1, (int)Math.Round(size.Width)), Math.Max(1, (int)Math.Round(size.Height)));
            using (var graphics = System.Drawing.Graphics.FromImage(result))
            {
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(image, 0, 0, result.Width, result.Height);
            }
            return result;
        }
    }
}
