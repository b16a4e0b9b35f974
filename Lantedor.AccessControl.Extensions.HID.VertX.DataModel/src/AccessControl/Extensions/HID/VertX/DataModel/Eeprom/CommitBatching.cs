/*
 * Merges bursts of commit requests so that the given action runs once, 3000 ms after the first
 * request of a burst. A request made while the action is running causes exactly one further run
 * after it finishes. State changes happen under a lock on the timer: Idle schedules a run,
 * Scheduled ignores the request, and Started only sets a flag that the finally block checks.
 */
using System;
using System.Timers;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom
{
    internal class CommitBatching
    {
        private Timer m_actionTimer = new Timer();
        private Boolean m_commitRequested;
        private ILogger m_logger;

        private State m_state;

        public CommitBatching(Action action, ILogger logger)
        {
            m_logger = logger;
            m_actionTimer.Enabled = false;
            // The timer fires once per Schedule call, which re-enables it.
            m_actionTimer.AutoReset = false;
            m_actionTimer.Interval = 3000;
            m_actionTimer.Elapsed += (sender, args) =>
            {
                try
                {
                    lock (m_actionTimer)
                    {
                        // State changes before the action runs, so requests made during the run
                        // set the flag.
                        m_state = State.Started;
                        m_commitRequested = false;
                    }

                    action();
                }
                catch (Exception e)
                {
                    // Failures are only logged; the finally block still returns to Idle.
                    logger.TraceInformation(e, "Error while queuing a request to push the EEPROM values to the unit: " + e.Message);
                }
                finally
                {
                    lock (m_actionTimer)
                    {
                        m_state = State.Idle;
                        // A request made mid-run schedules one more run 3000 ms later.
                        if (m_commitRequested)
                        {
                            Schedule();
                        }
                    }
                }
            };
        }

        public void RequestCommit()
        {
            lock (m_actionTimer)
            {
                switch (m_state)
                {
                    case State.Idle:
                        Schedule();
                        break;
                    case State.Started:
                        m_commitRequested = true;
                        break;
                    // A run is already pending, so this request is merged into it.
                    case State.Scheduled:
                        break;
                }
            }
        }

        private void Schedule()
        {
            m_commitRequested = false;
            m_actionTimer.Enabled = true;
            m_state = State.Scheduled;
        }

        private enum State
        {
            Idle = 0,
            Started = 1,
            Scheduled = 2
        }
    }
}
