// Stand-in for the host platform's dispatcher thread pool: runs work on pool threads, and its image helpers.
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;

namespace Lantedor.Threading
{
    public sealed class DispatcherThreadPool
    {
        private DispatcherThreadPool()
        {
        }

        public static DispatcherThreadPool Default { get; } = new DispatcherThreadPool();

        /// <summary>Starts the task on the pool.</summary>
        public void Run(Task task)
        {
            task.Start(TaskScheduler.Default);
        }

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

            /// <summary>The WPF image as a GDI+ bitmap, passed through JPEG or PNG, on a pool thread.</summary>
            public static Task<System.Drawing.Bitmap> ConvertBitmapImageToBitmapAsync(BitmapSource bitmapSource, bool useJpegEncoder)
            {
                return Task.Run(() =>
                {
                    using (var stream = new MemoryStream(ConvertBitmapSourceToByteArray(bitmapSource, !useJpegEncoder)))
                    using (var decoded = new System.Drawing.Bitmap(stream))
                        return new System.Drawing.Bitmap(decoded);
                });
            }

            /// <summary>The GDI+ bitmap as a frozen WPF image, passed through JPEG or PNG, on a pool thread.</summary>
            public static Task<BitmapSource> ConvertBitmapToBitmapImageAsync(System.Drawing.Bitmap bitmap, bool useJpegEncoder)
            {
                return Task.Run(() =>
                {
                    var stream = new MemoryStream();
                    bitmap.Save(stream, useJpegEncoder ? System.Drawing.Imaging.ImageFormat.Jpeg : System.Drawing.Imaging.ImageFormat.Png);
                    stream.Position = 0;
                    var image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.EndInit();
                    image.Freeze();
                    return (BitmapSource)image;
                });
            }
        }
    }
}
