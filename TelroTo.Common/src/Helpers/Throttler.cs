/*
 * Runs an action at most once per interval, however often Trigger is called. The timer callback
 * suspends the throttler, runs the action, logs any failure, and resumes; Resume stamps the time,
 * so the next run waits until timeBeforeReTrigger ms after the previous run ended. A trigger
 * outside that window schedules the action after timeBeforeFirstAction ms, or at once. A trigger
 * inside it schedules one run at the window's end. Triggers during a run are queued for Resume
 * unless discardOnAction is set.
 */
using Lantedor.Diagnostics.Logging;
using System;
using System.Threading;

namespace TelroTo.Common.Helpers
{
    public class Throttler : IDisposable
    {
        private readonly ILogger _logger;
        private readonly Action _action;
        private readonly bool _discardOnAction;
        private readonly int _timeBeforeReTrigger;
        private readonly int? _timeBeforeFirstAction;
        private readonly TimerHelper _timerHelper;
        private readonly object _lock;

        /// <summary>
        /// Set by every Resume, including the one after each run. It stays null until the first
        /// Resume, so the first Trigger never waits for a window.
        /// </summary>
        private DateTime? _callDateTime;
        private bool _suspended;
        private bool _triggeredWhileSuspended;
        /// <summary>
        /// Keeps later triggers inside the window from pushing the scheduled run back; Resume
        /// clears it.
        /// </summary>
        private bool _timerAlreadySet;
        private bool _disposed;

        public Throttler(bool discardOnAction, Action action, int timeBeforeReTrigger, int? timeBeforeFirstAction = null)
        {
            _logger = GlobalLogManager.GetClassLogger(typeof(Throttler));
            _discardOnAction = discardOnAction;
            _action = action;
            _timeBeforeReTrigger = timeBeforeReTrigger;
            _timeBeforeFirstAction = timeBeforeFirstAction;
            _timerHelper = new TimerHelper(Timer_callback);
            _lock = new object();
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _disposed = true;
            }

            Suspend();
            _timerHelper.Dispose();
        }

        public void Resume()
        {
            lock (_lock)
            {
                // After Dispose, a Resume from a callback already running leaves the throttler
                // suspended, so later triggers are only recorded and never reach the disposed
                // timer.
                if (_disposed)
                    return;

                _callDateTime = DateTime.Now;
                _timerAlreadySet = false;

                _suspended = false; //stop suspending

                if (!_triggeredWhileSuspended || _discardOnAction)
                    return;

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
                //we're not stopped -> we can trigger the throttler
                if (_suspended == false)
                {
                    // Worked example with timeBeforeReTrigger 1000: a run ending at t=0 stamps
                    // _callDateTime. A Trigger at t=300 sets the timer for 700 ms, a Trigger at
                    // t=500 is ignored, and the run happens near t=1000.
                    if (_callDateTime == null || DateTime.Now > _callDateTime.Value.AddMilliseconds(_timeBeforeReTrigger))
                    {
                        int timeBefore = _timeBeforeFirstAction ?? 0;
                        // Outside the window every Trigger restarts this delay, so with a
                        // first-action delay a burst of triggers acts like a debounce.
                        _timerHelper.Change(timeBefore, Timeout.Infinite);
                    }
                    else if(!_timerAlreadySet)
                    {
                        int timeToWaitBeforeCall = (int)(_callDateTime.Value.AddMilliseconds(_timeBeforeReTrigger) - DateTime.Now).TotalMilliseconds;
                        _timerHelper.Change(timeToWaitBeforeCall, Timeout.Infinite);
                        _timerAlreadySet = true;
                    }                    
                }
                else //throttler is suspended, let's remember that we got a pending trigger
                {
                    _triggeredWhileSuspended = true;
                }
            }
        }

        private void Timer_callback(object state)
        {
            // Suspending before the action queues triggers raised during it instead of scheduling
            // overlapping runs.
            Suspend();

            try
            {
                _action.Invoke();
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, "An error occurred while performing throttling action");
            }

            Resume();
        }
    }
}
