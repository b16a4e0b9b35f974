// Stand-in for the host toolkit's mouse tracker (a global mouse hook telling the tracked controls where the mouse is). There is no hook here: the controls are kept, no move is reported.
using System.Collections.Generic;

namespace Lantedor.Windows.Controls.Hooks
{
    public static class MouseTracker
    {
        private static readonly HashSet<IMouseTrack> s_tracked = new HashSet<IMouseTrack>();

        /// <summary>The controls being tracked now.</summary>
        public static IReadOnlyCollection<IMouseTrack> Tracked
        {
            get
            {
                lock (s_tracked)
                {
                    return new List<IMouseTrack>(s_tracked);
                }
            }
        }

        public static void StartTrackingMouse(IMouseTrack control)
        {
            lock (s_tracked)
            {
                s_tracked.Add(control);
            }
        }

        public static void StopTrackingMouse(IMouseTrack control)
        {
            lock (s_tracked)
            {
                s_tracked.Remove(control);
            }
        }
    }
}
