// Stand-in for the host platform's timeline event with a popup (Lantedor.Synergis.Common.Interfaces.PlaybackTimeline).
namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    public interface ITimelineEventPopup : ITimelineEvent
    {
        bool AsyncClose { get; }

        void ShowPopup();

        void HidePopup();
    }
}
