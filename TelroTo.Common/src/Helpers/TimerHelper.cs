/*
 * Thin wrapper over System.Threading.Timer behind ITimerHelper. The one-argument constructor
 * creates a stopped timer that fires only after Change, while the other starts it at once with the
 * given due time and period, both in milliseconds.
 */
using System.Threading;

namespace TelroTo.Common.Helpers
{
    public class TimerHelper : ITimerHelper
    {
        private readonly Timer _timer;

        public TimerHelper(TimerCallback timerCallback)
        {
            _timer = new Timer(timerCallback);
        }

        public TimerHelper(TimerCallback timerCallback, object state, int dueTime, int period)
        {
            _timer = new Timer(timerCallback, state, dueTime, period);
        }

        public bool Change(int dueTime, int period)
        {
            return _timer.Change(dueTime, period);
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
