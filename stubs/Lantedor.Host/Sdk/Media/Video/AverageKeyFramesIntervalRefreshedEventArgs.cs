// Stand-in for the platform SDK's refreshed average key frame interval of a stream (Lantedor.Sdk.Media.Video.AverageKeyFramesIntervalRefreshedEventArgs).
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class AverageKeyFramesIntervalRefreshedEventArgs : EventArgs
    {
        public AverageKeyFramesIntervalRefreshedEventArgs(TimeSpan interval)
        {
            Interval = interval;
        }

        public TimeSpan Interval { get; }
    }
}
