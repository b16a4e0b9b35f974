// Stand-in for the platform SDK's play mode change (live or playback) (Lantedor.Sdk.Media.Video.PlayModeChangedEventArgs).
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class PlayModeChangedEventArgs : EventArgs
    {
        public PlayModeChangedEventArgs(bool isLive, double playSpeed)
        {
            IsLive = isLive;
            PlaySpeed = playSpeed;
        }

        public bool IsLive { get; }

        public double PlaySpeed { get; }
    }
}
