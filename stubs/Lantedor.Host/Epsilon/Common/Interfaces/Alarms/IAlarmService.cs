// Stand-in for the host platform's workspace alarm service (Lantedor.Epsilon.Common.Interfaces.Alarms.IAlarmService).
using System;
using System.Collections.Generic;

namespace Lantedor.Epsilon.Common.Interfaces.Alarms
{
    public interface IAlarmService
    {
        IEnumerable<AlarmItem> ActiveAlarms { get; }

        event EventHandler<AlarmStateChangedEventArgs> AlarmStateChanged;

        event EventHandler<AlarmReceivedEventArgs> AlarmReceived;

        event EventHandler<AlarmSnoozedEventArgs> AlarmSnoozed;
    }
}
