// Stand-in for the host platform's debouncer (Lantedor.Threading.DispatcherDebouncer): runs an action on a
// dispatcher once the triggers have stopped for the given delay.
using System;
using System.Windows.Threading;

namespace Lantedor.Threading
{
    public sealed class DispatcherDebouncer : IDisposable
    {
        private readonly Action m_action;
        private DispatcherTimer m_timer;

        public DispatcherDebouncer(Action action, TimeSpan delay, Dispatcher dispatcher)
        {
            m_action = action ?? throw new ArgumentNullException(nameof(action));
            m_timer = new DispatcherTimer(delay, DispatcherPriority.Normal, OnTick, dispatcher);
            m_timer.Stop();
        }

        /// <summary>Restarts the delay; the action runs when it ends without a new trigger.</summary>
        public void Trigger()
        {
            var timer = m_timer;
            if (timer == null)
                return;

            timer.Dispatcher.BeginInvoke(new Action(() =>
            {
                timer.Stop();
                if (m_timer != null)
                    timer.Start();
            }));
        }

        public void Dispose()
        {
            var timer = m_timer;
            m_timer = null;
            if (timer != null)
                timer.Dispatcher.BeginInvoke(new Action(timer.Stop));
        }

        private void OnTick(object sender, EventArgs e)
        {
            ((DispatcherTimer)sender).Stop();
            if (m_timer != null)
                m_action();
        }
    }
}
