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
