// An alarm (event-log line) a VertX unit pushed to the host: the raw message and how far the unit's clock
// drifts from the host's, to correct its time stamp.
using System;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Interfaces.FS
{
    public class Alarm
    {
        public Alarm(string data, TimeSpan driftEstimate)
        {
            Data = data;
            DriftEstimate = driftEstimate;
        }

        public string Data { get; }

        public TimeSpan DriftEstimate { get; }

        public override string ToString() => Data;
    }
}
