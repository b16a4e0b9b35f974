// Stand-in for the host platform's shared scheduler of delayed work.
using System;
using System.Threading.Tasks;

namespace Lantedor.Threading
{
    public static class GlobalWorkScheduler
    {
        /// <summary>Runs the work on a pool thread once that many milliseconds have passed.</summary>
        public static void QueueWorkItem(Action work, int delayMilliseconds)
        {
            if (work == null)
            {
                throw new ArgumentNullException(nameof(work));
            }
            Task.Delay(Math.Max(0, delayMilliseconds)).ContinueWith(_ => work(), TaskScheduler.Default);
        }
    }
}
