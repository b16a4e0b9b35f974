// Stand-in for the host platform's timeline zoom request (Lantedor.Synergis.Common.Interfaces.PlaybackTimeline): where the zoom is centred and who asked for it.
namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    public class TimelineZoomInfo
    {
        public TimelineZoomInfo(double relativePosition, bool isUserAction)
        {
            RelativePosition = relativePosition;
            IsUserAction = isUserAction;
        }

        /// <summary>Position of the zoom centre across the visible range, from 0 (start) to 1 (end).</summary>
        public double RelativePosition { get; }

        public bool IsUserAction { get; }
    }
}
