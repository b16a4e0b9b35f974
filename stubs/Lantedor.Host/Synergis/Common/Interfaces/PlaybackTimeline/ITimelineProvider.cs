// Stand-in for the host platform's timeline events provider (Lantedor.Synergis.Common.Interfaces.PlaybackTimeline).
using System;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    public interface ITimelineProvider : IDisposable
    {
        bool CanSeekEvents { get; }

        DateTime StartTime { get; set; }

        DateTime EndTime { get; set; }

        Guid Identifier { get; }

        bool IsSeekingEvents { get; set; }

        event EventHandler<EventsClearedEventArgs> EventsCleared;

        event EventHandler<QueryCompletedEventArgs> QueryCompleted;

        event EventHandler<QueryResultEventArgs> QueryResult;

        void Initialize(IWorkspace workspace, int timeout);

        void ClearCache();

        bool IsQuerySupported(ITimelineEventsQuery query);

        void LaunchQuery(ITimelineEventsQuery query);

        bool NeedsRefresh(ITimelineEventsQuery query);

        void Reset();
    }
}
