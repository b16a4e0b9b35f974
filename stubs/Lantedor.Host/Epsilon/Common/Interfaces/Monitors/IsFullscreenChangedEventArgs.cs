// Stand-in for the host workspace's "monitor window full screen changed" notice (Lantedor.Epsilon.Common.Interfaces.Monitors).
using System;

namespace Lantedor.Epsilon.Common.Interfaces.Monitors
{
    public class IsFullscreenChangedEventArgs : EventArgs
    {
        public IsFullscreenChangedEventArgs(bool isFullscreen)
        {
            IsFullscreen = isFullscreen;
        }

        public bool IsFullscreen { get; }
    }
}
