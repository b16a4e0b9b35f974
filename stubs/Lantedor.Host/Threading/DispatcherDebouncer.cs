// Stand-in for the host platform's debouncer: runs its callback on a dispatcher once no trigger came for the given delay.
using System;
using System.Windows.Threading;

namespace Lantedor.Threading
{
    public sealed class DispatcherDebouncer : IDisposable
    {
        private readonly Action m_callback;
        private readonly DispatcherTimer m_timer;

        public DispatcherDebouncer(Action callback, TimeSpan delay, Dispatcher dispatcher)
        {
            m_callback = callback;
            m_timer = new DispatcherTimer(delay, DispatcherPriority.Normal, OnTick, dispatcher ?? Dispatcher.CurrentDispatcher);
            m_timer.Stop();
        }

        /// <summary>Restarts the wait: the callback runs one delay after the last trigger.</summary>
        public void Trigger()
        {
            m_timer.Stop();
            m_timer.Start();
        }

        public void Dispose()
        {
            m_timer.Stop();
            m_timer.Tick -= OnTick;
        }

        private void OnTick(object sender, EventArgs e)
        {
            m_timer.Stop();
            m_callback?.Invoke();
        }
    }
}
