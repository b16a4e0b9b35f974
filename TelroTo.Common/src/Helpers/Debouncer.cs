/*
 * Collapses bursts of Trigger calls into a single run of an action after a quiet period, because
 * every Trigger while active restarts a one-shot timer for the timeout. When the timer fires, the
 * callback suspends the debouncer, runs the action, logs any exception, and resumes. Triggers
 * arriving while suspended are remembered and replayed on Resume, unless discardOnAction is set.
 */
using Lantedor.Diagnostics.Logging;
using System;
using System.Threading;

namespace TelroTo.Common.Helpers
{
    public class Debouncer : IDisposable
    {
        private readonly ILogger _logger;
        private readonly Action _action;
        private readonly bool _discardOnAction;
        private readonly int _timeout;
        private readonly TimerHelper _timerHelper;
        private readonly object _lock;

        private bool _suspended;
        private bool _triggeredWhileSuspended;

        /// <summary>
        /// The timeout is in milliseconds. With 500, triggers at 0, 200 and 400 ms give a single
        /// run near 900 ms.
        /// </summary>
        public Debouncer(bool discardOnAction, Action action, int timeout)
        {
            _logger = GlobalLogManager.GetClassLogger(typeof(Debouncer));
            _action = action;
            _timeout = timeout;
            _timerHelper = new TimerHelper(Timer_callback);
            _discardOnAction = discardOnAction;
            _lock = new object();
        }

        public void Dispose()
        {
            Suspend();
            // Suspend stops the timer first, so no callback is pending when the timer is released.
            _timerHelper.Dispose();
        }

        public void Resume()
        {
            lock (_lock)
            {
                _suspended = false; //stop suspending

                if (!_triggeredWhileSuspended || _discardOnAction)
                    return;

                // Replaying a remembered trigger starts a fresh timeout, so the action runs again
                // _timeout ms after Resume.
                _triggeredWhileSuspended = false;
            }

            Trigger();
        }

        public void Suspend()
        {
            lock (_lock)
            {
                _suspended = true; //stop it
                _timerHelper.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public void Trigger()
        {
            lock (_lock)
            {
                //we're not stopped -> we can trigger the debouncer
                if (_suspended == false)
                {
                    // A due time of _timeout with an Infinite period makes the timer one-shot, and
                    // each further Change pushes the pending run back.
                    _timerHelper.Change(_timeout, Timeout.Infinite);
                }
                else //debouncer is suspended, let's remember that we got a pending trigger
                {
                    _triggeredWhileSuspended = true;
                }
            }
        }

        private void Timer_callback(object state)
        {
            // Suspending before the action means triggers raised during it, by the action itself
            // or by other threads, are queued rather than rescheduling the timer.
            Suspend();

            try
            {
                _action.Invoke();
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, "An error occurred while performing debounced action");
            }

            Resume();
        }
    }
}
