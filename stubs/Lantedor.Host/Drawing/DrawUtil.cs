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

        /// <summary>Shrinks pictures before they are stored.</summary>
        public static class ImageResizerEngine
        {
            /// <summary>A copy of <paramref name="image"/> in <paramref name="format"/> whose longer side is at most
            /// <paramref name="maxSize"/> pixels (the aspect ratio kept; a smaller image keeps its size).</summary>
            public static System.Drawing.Image ShrinkImage(System.Drawing.Image image, int maxSize, System.Drawing.Imaging.ImageFormat format)
            {
                double factor = Math.Min(1.0, (double)maxSize / Math.Max(image.Width, image.Height));
                int width = Math.Max(1, (int)Math.Round(image.Width * factor));
                int height = Math.Max(1, (int)Math.Round(image.Height * factor));
                using (var resized = new System.Drawing.Bitmap(image, width, height))
                {
                    var stream = new System.IO.MemoryStream();
                    resized.Save(stream, format);
                    stream.Position = 0;
                    return System.Drawing.Image.FromStream(stream);
                }
            }
        }
    }
}
