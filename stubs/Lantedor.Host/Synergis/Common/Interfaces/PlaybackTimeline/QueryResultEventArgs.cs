// Stand-in for the host platform's provider query result (Lantedor.Synergis.Common.Interfaces.PlaybackTimeline).
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    public class QueryResultEventArgs : EventArgs
    {
        public QueryResultEventArgs(Guid providerIdentifier, DateTime startTime, DateTime endTime, IList<ITimelineEvent> events)
        {
            ProviderIdentifier = providerIdentifier;
            StartTime = startTime;
            EndTime = endTime;
            Events = events;
        }

        public Guid ProviderIdentifier { get; }

        public DateTime StartTime { get; }

        public DateTime EndTime { get; }

        public IList<ITimelineEvent> Events { get; }
    }
}
