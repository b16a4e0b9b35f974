// Stand-in for the platform SDK's motion report of an extension (Lantedor.Sdk.Media.Video.MotionMapEventArgs).
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class MotionMapEventArgs : EventArgs
    {
        public MotionMapEventArgs(DateTime timestamp, int motionLevel)
        {
            Timestamp = timestamp;
            MotionLevel = motionLevel;
        }

        public DateTime Timestamp { get; }

        public int MotionLevel { get; }

        public Lantedor.Media.Events.MotionMapEventArgs ToInternal() => new Lantedor.Media.Events.MotionMapEventArgs(Timestamp, MotionLevel);
    }
}
