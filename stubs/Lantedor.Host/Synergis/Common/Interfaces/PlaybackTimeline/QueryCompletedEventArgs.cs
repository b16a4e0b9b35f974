// Stand-in for the host platform's "provider query completed" notice (Lantedor.Synergis.Common.Interfaces.PlaybackTimeline).
using System;

namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    public class QueryCompletedEventArgs : EventArgs
    {
        public QueryCompletedEventArgs(Guid providerIdentifier)
        {
            ProviderIdentifier = providerIdentifier;
        }

        public Guid ProviderIdentifier { get; }
    }
}
