/*
 * A disposable timer, rescheduled through Change with a due time and a period.
 */
using System;

namespace TelroTo.Common.Helpers
{
    public interface ITimerHelper : IDisposable
    {
        bool Change(int dueTime, int period);
    }
}
