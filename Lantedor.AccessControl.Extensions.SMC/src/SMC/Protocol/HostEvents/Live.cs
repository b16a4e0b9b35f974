using System;

namespace SMC.Protocol.HostEvents
{
    /// <summary>One live event of the unit as a poll answers it: when it happened on the unit, and what.</summary>
    public sealed class Live
    {
        public Live(DateTime timeStamp, AccessControlEvent @event)
        {
            TimeStamp = timeStamp;
            Event = @event;
        }

        /// <summary>UTC time of the event on the unit.</summary>
        public DateTime TimeStamp { get; }

        public AccessControlEvent Event { get; }

        public override string ToString() => $"{TimeStamp:o} {Event}";
    }
}
