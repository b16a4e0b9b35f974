// Stand-in for the platform SDK's refreshed bit rate of a stream (Lantedor.Sdk.Media.Video.BitRateRefreshedEventArgs).
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class BitRateRefreshedEventArgs : EventArgs
    {
        public BitRateRefreshedEventArgs(long bitsPerSecond)
        {
            BitsPerSecond = bitsPerSecond;
        }

        public long BitsPerSecond { get; }
    }
}
