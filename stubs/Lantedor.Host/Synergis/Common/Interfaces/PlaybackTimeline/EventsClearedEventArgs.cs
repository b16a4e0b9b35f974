// Stand-in for the host platform's "provider cleared its events" notice (Lantedor.Synergis.Common.Interfaces.PlaybackTimeline).
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    public class EventsClearedEventArgs : EventArgs
    {
        public EventsClearedEventArgs(Guid providerIdentifier, IList<ITimelineEvent> events)
        {
            ProviderIdentifier = providerIdentifier;
            Events = events;
        }

        public Guid ProviderIdentifier { get; }

        public IList<ITimelineEvent> Events { get; }
    }
}
