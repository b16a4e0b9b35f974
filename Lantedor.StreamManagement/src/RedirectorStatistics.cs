/*
 * Holds one redirector's reception counters: a bit rate plus running totals of lost and received
 * packets.
 */
using Lantedor.Network;

namespace Lantedor.StreamManagement
{
    public class RedirectorStatistics
    {
        public BitRate ReceptionBitRate { get; set; }

        public long TotalPacketLost { get; set; }
        public long TotalPacketReceived { get; set; }
    }
}
