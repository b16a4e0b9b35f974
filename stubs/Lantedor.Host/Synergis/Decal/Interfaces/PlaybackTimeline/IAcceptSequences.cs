// Stand-in for the host platform's timeline provider that takes the recorded sequences of a camera (Lantedor.Synergis.Decal.Interfaces.PlaybackTimeline).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Decal.Interfaces.PlaybackTimeline
{
    public interface IAcceptSequences
    {
        void AcceptSequences(Guid camera, DateTime start, DateTime end, List<IDateTimeRange> sequences);

        void ForceRefreshSequences(Guid camera, DateTime start, DateTime end, IList<Guid> archiveSources);

        void RefreshEvents();
    }
}
