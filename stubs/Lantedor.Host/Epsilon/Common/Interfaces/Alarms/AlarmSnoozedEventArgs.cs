// Stand-in for the host platform's alarm service event data (Lantedor.Epsilon.Common.Interfaces.Alarms.AlarmSnoozedEventArgs): the alarms concerned.
using System;
using System.Collections.Generic;

namespace Lantedor.Epsilon.Common.Interfaces.Alarms
{
    public class AlarmSnoozedEventArgs : EventArgs
    {
        public AlarmSnoozedEventArgs(IList<AlarmItem> alarms)
        {
            Alarms = alarms;
        }

        public IList<AlarmItem> Alarms { get; }
    }
}
