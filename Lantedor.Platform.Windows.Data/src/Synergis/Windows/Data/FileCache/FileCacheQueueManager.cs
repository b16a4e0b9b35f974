using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Lantedor.Synergis.Windows.Data.FileCache
{
    /// <summary>
    /// Runs the loading of cached files (pictures) away from the UI thread: the queued actions run one
    /// after the other, in the order they were queued, on one background thread.
    /// </summary>
    public static class FileCacheQueueManager
    {
        private static readonly BlockingCollection<Action> s_queue = new BlockingCollection<Action>();

        static FileCacheQueueManager()
        {
            var worker = new Thread(Run)
            {
                IsBackground = true,
                Name = nameof(FileCacheQueueManager),
                Priority = ThreadPriority.BelowNormal
            };
            worker.Start();
        }

        /// <summary>
        /// Queues an action to run on the file cache thread.
        /// </summary>
        /// <param name="action">The action.</param>
        public static void Enqueue(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            s_queue.Add(action);
        }

        private static void Run()
        {
            foreach (Action action in s_queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception)
                {
                    // One failing load must not stop the loads queued after it.
                }
            }
        }
    }
}
