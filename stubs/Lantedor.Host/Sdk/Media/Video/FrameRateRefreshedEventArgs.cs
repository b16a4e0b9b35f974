// Stand-in for the platform SDK's refreshed frame rate of a stream (Lantedor.Sdk.Media.Video.FrameRateRefreshedEventArgs).
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class FrameRateRefreshedEventArgs : EventArgs
    {
        public FrameRateRefreshedEventArgs(double framesPerSecond)
        {
            FramesPerSecond = framesPerSecond;
        }

        public double FramesPerSecond { get; }
    }
}
