// Stand-in for the host platform's alarm service event data (Lantedor.Epsilon.Common.Interfaces.Alarms.AlarmStateChangedEventArgs): the alarms concerned.
using System;
using System.Collections.Generic;

namespace Lantedor.Epsilon.Common.Interfaces.Alarms
{
    public class AlarmStateChangedEventArgs : EventArgs
    {
        public AlarmStateChangedEventArgs(IList<AlarmItem> alarms)
        {
            Alarms = alarms;
        }

        public IList<AlarmItem> Alarms { get; }
    }
}
