// Stand-in for the host platform's alarm service event data (Lantedor.Epsilon.Common.Interfaces.Alarms.AlarmReceivedEventArgs): the alarms concerned.
using System;
using System.Collections.Generic;

namespace Lantedor.Epsilon.Common.Interfaces.Alarms
{
    public class AlarmReceivedEventArgs : EventArgs
    {
        public AlarmReceivedEventArgs(List<AlarmItem> alarms)
        {
            Alarms = alarms;
        }

        public List<AlarmItem> Alarms { get; }
    }
}
