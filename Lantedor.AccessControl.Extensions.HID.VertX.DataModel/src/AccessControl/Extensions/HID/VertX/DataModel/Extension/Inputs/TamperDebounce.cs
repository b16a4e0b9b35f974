using System;
using System.Threading;
using Lantedor.AccessControl.Utils;
using System.Diagnostics.CodeAnalysis;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.Inputs
{
    /// <summary>
    /// Debouncing class for Tamper inputs, this class does not do the actual debouncing but signals the time when we should debounce the tamper input.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1812")]
    public sealed class TamperDebounce : IDisposable
    {
        #region Private Fields

        private readonly Object m_debounceLock = new Object();
        private readonly TimeSpan m_debounceTimeout;
        private readonly AtomicBoolean m_debounceInProgress = new AtomicBoolean();
        private readonly System.Threading.Timer m_timer;
        private bool m_disposed;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets whether or not debouncing is currently taking place.
        /// </summary>
        public Boolean DebounceInProgress => m_debounceInProgress.Value;

        #endregion

        #region Construction and Destruction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="timeout">Debouncing length.</param>
        public TamperDebounce(TimeSpan timeout)
        {
            m_debounceTimeout = timeout;
            // Created stopped, so DebounceInProgress stays false until the first Kick.
            m_timer = new Timer(OnTimerTick, null, Timeout.Infinite, Timeout.Infinite);
        }


        /// <summary>
        /// IDisposable.Dispose implementation, calls Dispose(true)
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Non-virtual destructor, called on object finalize. Protects against base class finalizers not running.
        /// </summary>
        ~TamperDebounce()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposal implementation.
        /// </summary>
        /// <param name="disposing">Whether or not the call to Dispose is coming from the user (true) or the finalizer (false).</param>
        [SuppressMessage("Microsoft.Usage", "CA1806")]
        private void Dispose(Boolean disposing)
        {
            if (!m_disposed)
            {
                // The timer is disposed only on an explicit Dispose, not from the finalizer.
                if (disposing)
                {
                    if (m_timer != null)
                    {
                        // Address CA2213, disposable fields should be disposed
                        m_timer.Dispose();
                    }
                }
            }
            m_disposed = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handles timer tick event at end of timer cycle.
        /// </summary>
        /// <param name="state">State object.</param>
        private void OnTimerTick(Object state)
        {
            // Exceptions thrown on a timer callback thread would end the process, so all of them
            // are swallowed here.
            try
            {
                // Shares the lock with Kick, so stopping the timer and clearing the flag happen
                // together.
                lock (m_debounceLock)
                {
                    // Stop timer, if it's running
                    m_timer.Change(Timeout.Infinite, Timeout.Infinite);

                    m_debounceInProgress.Set(false);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Call once for each external event received, to prevent triggering an alarm until that input signal has been quiet for the specified duration of time.
        /// The debounce timer expires after the debounce interval has elapsed since the most recent signal, at which point the signal is deemed stable.
        /// </summary>
        public void Kick()
        {
            lock (m_debounceLock)
            {
                m_debounceInProgress.Set(true);

                // Once disposed, the timer cannot be restarted, and Kick returns quietly instead
                // of throwing.
                try
                {
                    // One-shot countdown with no period, restarted on every Kick, so the flag
                    // clears one timeout after the last Kick. A 500 ms timeout with Kicks at 0 and
                    // 300 ms clears it at 800 ms. The cast drops fractional milliseconds, and the
                    // timeout must be zero or positive and fit in an Int32.
                    m_timer.Change((Int32)m_debounceTimeout.TotalMilliseconds, Timeout.Infinite);
                }
                catch (ObjectDisposedException)
                {

                }
            }
        }

        #endregion
    }
}
