// Stand-in for the host platform's timeline popup request (Lantedor.Synergis.Common.Interfaces.PlaybackTimeline).
using System;

namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    public class PopupEventArgs : EventArgs
    {
        public PopupEventArgs(bool isVisible, bool isPinned)
        {
            IsVisible = isVisible;
            IsPinned = isPinned;
        }

        public bool IsVisible { get; }

        public bool IsPinned { get; }
    }
}
