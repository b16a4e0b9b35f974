// Stand-in for the platform SDK's frame report of a video extension (Lantedor.Sdk.Media.Video.FrameReceivedEventArgs).
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class FrameReceivedEventArgs : EventArgs
    {
        public FrameReceivedEventArgs(DateTime timestamp, bool isKeyFrame)
        {
            Timestamp = timestamp;
            IsKeyFrame = isKeyFrame;
        }

        public DateTime Timestamp { get; }

        public bool IsKeyFrame { get; }
    }
}
