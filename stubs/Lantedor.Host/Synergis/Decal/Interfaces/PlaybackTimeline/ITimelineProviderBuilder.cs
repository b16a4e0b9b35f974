// Stand-in for the host platform's component that makes a timeline provider (Lantedor.Synergis.Decal.Interfaces.PlaybackTimeline).
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;

namespace Lantedor.Synergis.Decal.Interfaces.PlaybackTimeline
{
    public interface ITimelineProviderBuilder
    {
        ITimelineProvider CreateProvider();
    }
}
