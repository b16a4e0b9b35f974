// Stand-in for the host platform's alarm manager.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IAlarmManager
    {
        /// <summary>Triggers an alarm; <paramref name="duration"/> takes the alarm's duration.</summary>
        void BeginTriggerAlarm(Guid alarm, ref int duration);
    }
}
