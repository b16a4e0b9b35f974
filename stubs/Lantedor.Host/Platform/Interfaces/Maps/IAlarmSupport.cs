// Stand-in for the host platform's map item that shows an alarm's state (Lantedor.Platform.Interfaces.Maps.IAlarmSupport).
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Interfaces.Maps
{
    public interface IAlarmSupport
    {
        AlarmState AlarmState { get; set; }


        /// <summary>Takes the alarm's state off the item.</summary>
        void DeactivateAlarm();
    }
}
