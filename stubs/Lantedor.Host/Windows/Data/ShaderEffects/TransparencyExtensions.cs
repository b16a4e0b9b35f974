// Stand-in for the host platform's transparency effect on bitmaps (Lantedor.Windows.Data.ShaderEffects): makes one colour transparent.
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Lantedor.Windows.Data.ShaderEffects
{
    public static class TransparencyExtensions
    {
        /// <summary>
        /// Returns a 32-bit BGRA copy of <paramref name="source"/> where every pixel whose red, green and blue each
        /// differ from <paramref name="color"/> by at most <paramref name="threshold"/> becomes fully transparent.
        /// </summary>
        public static BitmapSource ApplyTransparency(this BitmapSource source, Color color, int threshold)
        {
            BitmapSource bgra = source.Format == PixelFormats.Bgra32 ? source : new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0.0);
            int stride = bgra.PixelWidth * 4;
            byte[] pixels = new byte[stride * bgra.PixelHeight];
            bgra.CopyPixels(pixels, stride, 0);
            for (int i = 0; i < pixels.Length; i += 4)
            {
                if (Math.Abs(pixels[i] - color.B) <= threshold
                    && Math.Abs(pixels[i + 1] - color.G) <= threshold
                    && Math.Abs(pixels[i + 2] - color.R) <= threshold)
                {
                    pixels[i + 3] = 0;
                }
            }
            return BitmapSource.Create(bgra.PixelWidth, bgra.PixelHeight, source.DpiX, source.DpiY, PixelFormats.Bgra32, null, pixels, stride);
        }
    }
}
