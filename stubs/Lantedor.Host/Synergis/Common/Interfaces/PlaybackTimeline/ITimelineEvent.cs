// Stand-in for the host platform's timeline event contract (Lantedor.Synergis.Common.Interfaces.PlaybackTimeline).
using System;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Synergis.Common.Interfaces.PlaybackTimeline
{
    public interface ITimelineEvent
    {
        Guid Source { get; }

        TimeSpan Duration { get; }

        DateTime EventTime { get; }

        bool IsHighlighted { get; set; }

        int Priority { get; }

        event EventHandler<PopupEventArgs> Popup;

        UIElement GetPopupContent(IWorkspace workspace);

        VisualInfo GetVisual(Rect constraint, double msPerPixel);

        bool CanMerge(ITimelineEvent eventToMerge);

        void Merge(ITimelineEvent eventToMerge);

        void Reset();

        void Dispose();
    }
}
