// Stand-in for the host platform's timeline provider that limits its queries to a time span (Lantedor.Synergis.Decal.Interfaces.PlaybackTimeline).
using System;

namespace Lantedor.Synergis.Decal.Interfaces.PlaybackTimeline
{
    public interface ITimelineConstraintsProvider
    {
        DateTime StartConstraint { get; set; }

        DateTime EndConstraint { get; set; }

        DateTime StartSequenceConstraint { get; set; }

        DateTime EndSequenceConstraint { get; set; }
    }
}
