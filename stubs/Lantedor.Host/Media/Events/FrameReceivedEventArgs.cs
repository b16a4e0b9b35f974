// Stand-in for the host media stack's report of a frame received or rendered (Lantedor.Media.Events.FrameReceivedEventArgs).
using System;
using Lantedor.VideoSurveillance.Common.Definitions;

namespace Lantedor.Media.Events
{
    public class FrameReceivedEventArgs : EventArgs
    {
        public FrameReceivedEventArgs(DateTime timestamp, bool isKeyFrame, int generation, FrameKind kind)
        {
            Timestamp = timestamp;
            IsKeyFrame = isKeyFrame;
            Generation = generation;
            Kind = kind;
        }

        public DateTime Timestamp { get; }

        public bool IsKeyFrame { get; }

        public int Generation { get; }

        public FrameKind Kind { get; }
    }
}
