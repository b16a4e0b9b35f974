// Stand-in for the host platform's timeline event that can cut another out of itself (Lantedor.Synergis.Common.Interfaces.PlaybackTimeline).
namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    public interface ITimelineEventExceptable
    {
        bool Except(ITimelineEvent eventToExcept, out ITimelineEvent tailEvent);
    }
}
