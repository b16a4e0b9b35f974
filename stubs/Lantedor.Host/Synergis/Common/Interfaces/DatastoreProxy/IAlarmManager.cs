// Stand-in for the host platform's alarm manager.
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface IAlarmManager
    {
        /// <summary>Triggers an alarm; <paramref name="duration"/> takes the alarm's duration.</summary>
        void BeginTriggerAlarm(Guid alarm, ref int duration);

        /// <summary>Acknowledges that instance of the alarm; true when the directory took it.</summary>
        bool AckAlarm(int instanceId, Guid alarm, Lantedor.Sentinel.Common.Enumerations.ActionType actionType);

        /// <summary>Triggers the alarm for that user at that place, with its dynamic content (may be null);
        /// <paramref name="duration"/> takes the alarm's duration.</summary>
        void BeginTriggerAlarm(Guid alarm, Guid user, DynamicContent dynamicContent, double latitude, double longitude, ref int duration);
    }
}
