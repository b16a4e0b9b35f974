// Stand-in for the host platform's dispatcher thread pool: only its image helpers.
using System.IO;
using System.Windows.Media.Imaging;

namespace Lantedor.Threading
{
    public static class DispatcherThreadPool
    {
        public static class Images
        {
            /// <summary>The bitmap encoded as PNG (as JPEG when not lossless).</summary>
            public static byte[] ConvertBitmapSourceToByteArray(BitmapSource bitmapSource, bool lossless)
            {
                BitmapEncoder encoder = lossless ? (BitmapEncoder)new PngBitmapEncoder() : new JpegBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                using (var stream = new MemoryStream())
                {
                    encoder.Save(stream);
                    return stream.ToArray();
                }
            }
        }
    }
}
