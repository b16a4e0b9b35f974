// Stand-in for the host platform's one-shot timer helper (Lantedor.Windows.Data.TimerHelper).
using System;
using System.Windows.Threading;

namespace Lantedor.Windows.Data
{
    public static class TimerHelper
    {
        /// <summary>Runs the action once, on the calling thread's dispatcher, after that many milliseconds.</summary>
        public static void Wait(int milliseconds, Action action)
        {
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                action();
            };
            timer.Start();
        }
    }
}
