// Stand-in for the platform SDK's refreshed count of lost RTP packets of a stream (Lantedor.Sdk.Media.Video.RtpPacketsLostRefreshedEventArgs).
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class RtpPacketsLostRefreshedEventArgs : EventArgs
    {
        public RtpPacketsLostRefreshedEventArgs(long packetsLost)
        {
            PacketsLost = packetsLost;
        }

        public long PacketsLost { get; }
    }
}
