// Stand-in for the host platform's timeline events query (Lantedor.Synergis.Common.Interfaces.PlaybackTimeline).
using System;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    public interface ITimelineEventsQuery
    {
        ITileContentGroup Content { get; }

        DateTime Start { get; }

        DateTime End { get; }
    }
}
