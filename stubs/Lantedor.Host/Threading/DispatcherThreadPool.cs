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
    
        /// <summary>The order queued work runs in: higher priorities first, then in the order queued.</summary>
        public enum Priority
        {
            Background = 0,
            Normal = 1,
            High = 2,
            LowPriority = -1,
        }

        private readonly System.Collections.Generic.List<System.Tuple<Task, object, Priority>> m_queue = new System.Collections.Generic.List<System.Tuple<Task, object, Priority>>();
        private bool m_isDraining;

        /// <summary>Queues a task (not started yet) for that owner; queued tasks run one at a time on a pool thread.</summary>
        public void Enqueue(Task task, object owner, Priority priority)
        {
            if (task == null)
            {
                throw new System.ArgumentNullException(nameof(task));
            }
            lock (m_queue)
            {
                int index = m_queue.FindIndex(item => item.Item3 < priority);
                m_queue.Insert(index < 0 ? m_queue.Count : index, System.Tuple.Create(task, owner, priority));
                if (m_isDraining)
                {
                    return;
                }
                m_isDraining = true;
            }
            Task.Run(() => Drain());
        }

        /// <summary>Drops the queued tasks of that owner that have not started.</summary>
        public void ClearPendingTasks(object owner)
        {
            lock (m_queue)
            {
                m_queue.RemoveAll(item => ReferenceEquals(item.Item2, owner));
            }
        }

        private void Drain()
        {
            while (true)
            {
                Task next;
                lock (m_queue)
                {
                    if (m_queue.Count == 0)
                    {
                        m_isDraining = false;
                        return;
                    }
                    next = m_queue[0].Item1;
                    m_queue.RemoveAt(0);
                }
                next.RunSynchronously(TaskScheduler.Default);
            }
        }
    }
}
