// Stand-in for the media player's motion report (Lantedor.Media.Events.MotionMapEventArgs).
using System;

namespace Lantedor.Media.Events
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
    }
}
