using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>
    /// How long the unit itself may take to process a request; the communicator adds the network
    /// retransmission estimate to it to get the response timeout.
    /// </summary>
    public sealed class Timeout
    {
        public TimeSpan UnitProcessingTime { get; set; }

        public static implicit operator Timeout(TimeSpan unitProcessingTime) => new Timeout { UnitProcessingTime = unitProcessingTime };

        public override string ToString() => $"unit {UnitProcessingTime.TotalMilliseconds} ms";
    }
}
