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
        }
    }
}
