// Stand-in for the host platform's alarm service event data (Lantedor.Epsilon.Common.Interfaces.Alarms.AlarmSnoozedEventArgs): the alarms concerned.
using System;
using System.Collections.Generic;

namespace Lantedor.Epsilon.Common.Interfaces.Alarms
{
    public class AlarmSnoozedEventArgs : EventArgs
    {
        public AlarmSnoozedEventArgs(List<int> alarms)
        {
            Alarms = alarms;
        }

        /// <summary>The ids of the alarm instances snoozed.</summary>
        public List<int> Alarms { get; }
    }
}
