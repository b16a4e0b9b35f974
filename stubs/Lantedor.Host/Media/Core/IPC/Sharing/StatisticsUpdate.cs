// Stand-in for the host media stack's frame statistics shared between processes (Lantedor.Media.Core.IPC.Sharing.StatisticsUpdate).
using System;

namespace Lantedor.Media.Core.IPC.Sharing
{
    public class StatisticsUpdate
    {
        public DateTime Timestamp { get; set; }

        public bool IsKeyFrame { get; set; }

        public int Generation { get; set; }
    }
}
