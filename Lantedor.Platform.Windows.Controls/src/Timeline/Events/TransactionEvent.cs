using System;
using System.Windows;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events;

/// <summary>
/// Represent a transaction of a credential (or examples: Access granted, access denied, ... )
/// </summary>
public sealed class TransactionEvent : ITimelineEvent, IDisposable, IEquatable<ITimelineEvent>
{
    #region Fields

    private static readonly SolidColorBrush s_solidBrush;

    private static readonly LinearGradientBrush s_gradientBrush;

    /// <summary>
    /// Brushes are built once, then frozen so they are read-only and every event's visual can share
    /// them.
    /// </summary>
    static TransactionEvent()
    {
        // Dark blue at 153/255, which is about 60% opacity, so content behind the track shows
        // through.
        var color = Color.FromArgb(153, 0, 0, 139);
        var solidBrush = new SolidColorBrush(color);

        // Stops are placed by Offset, not by the order they are added. The result is
        // semi-transparent white at the top and bottom edges and fully transparent between 0.4 and
        // 0.8.
        var gsc = new GradientStopCollection();
        gsc.Add(new GradientStop(Color.FromArgb(153, 255, 255, 255), 0.0));
        gsc.Add(new GradientStop(Color.FromArgb(153, 255, 255, 255), 1.0));
        gsc.Add(new GradientStop(Color.FromArgb(000, 255, 255, 255), 0.4));
        gsc.Add(new GradientStop(Color.FromArgb(000, 255, 255, 255), 0.8));
        // The start and end points are relative to the drawn rectangle, so the gradient runs
        // vertically whatever its size.
        var gradientBrush = new LinearGradientBrush(gsc,
            new Point(0.5, 0.0),
            new Point(0.5, 1.0));

        solidBrush.Freeze();
        gradientBrush.Freeze();
        s_solidBrush = solidBrush;
        s_gradientBrush = gradientBrush;
    }

    #endregion

    /// <summary>
    /// Gets the source (cardholder) the event was created from.
    /// The source cannot be <see cref="System.Guid"/>.Empty
    /// </summary>
    public Guid Source { get; private set; }

    /// <summary>
    /// Gets the duration of the timeline event
    /// </summary>
    public TimeSpan Duration { get; private set; }

    /// <summary>
    /// Gets the time of the timeline event
    /// </summary>
    public DateTime EventTime { get; private set; }

    /// <summary>
    /// Gets whether the event is highlighted
    /// </summary>
    
    public bool IsHighlighted 
    {
        get => false;
        set { }
    }

    /// <summary>
    /// Gets the priority of the event
    /// </summary>
    public int Priority => 60;

    /// <summary>
    /// Gets the description of the event
    /// </summary>
    public string? Description { get; private set; }

    /// <summary>
    /// Raised whenever a popup should be shown or hidden
    /// </summary>
    public event EventHandler<PopupEventArgs>? Popup;

    /// <summary>
    /// Duration before the first merge. Merge sets it once and Reset clears it.
    /// </summary>
    private TimeSpan m_originalDuration = TimeSpan.Zero;

    private bool m_isMerged;


    /// <summary>
    /// Initializes a new instance of the <see cref="TransactionEvent"/> class
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="beginTime">The timestamp.</param>
    /// <param name="duration">The duration.</param>
    public TransactionEvent(Guid source, DateTime beginTime, TimeSpan duration)
    {
        Source = source;
        Duration = duration;
        EventTime = beginTime;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TransactionEvent"/> class
    /// For point events
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="beginTime">The timestamp.</param>
    /// <param name="description">The description.</param>
    public TransactionEvent(Guid source, DateTime beginTime, string? description)
    {
        // Point events have zero duration, so their width depends only on the constraint the track
        // passes in.
        Source = source;
        Duration = TimeSpan.Zero;
        EventTime = beginTime;
        Description = description;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TransactionEvent"/> class
    /// For range events
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="beginTime">The timestamp.</param>
    /// <param name="duration">The duration.</param>
    /// <param name="description">The description.</param>
    public TransactionEvent(Guid source, DateTime beginTime, TimeSpan duration, string? description)
    {
        Source = source;
        Duration = duration;
        EventTime = beginTime;
        Description = description;
    }

    #region ITimelineEvent Interface Implementation    
    public UIElement? GetPopupContent(IWorkspace workspace)
    {
      return default;
    }

    /// <summary>
    /// GetVisual
    /// </summary>
    /// <param name="constraint">The constraint that will be provided to this event for rendering. This is the size of the parent timeline track.</param>
    /// <param name="msPerPixel">The Timeline's MillisecondsPerPixel</param>
    /// <returns></returns>
    public VisualInfo GetVisual(Rect constraint, double msPerPixel)
    {
        // The returned size is always the full constraint, aligned to the right and top of it.
        return new(CreateVisual(constraint),
            constraint.Size,
            AlignmentX.Right,
            AlignmentY.Top);
        
        static DrawingVisual CreateVisual(Rect constraint)
        {
            var visual = new DrawingVisual();
            // The using declaration closes the context when CreateVisual returns, which commits
            // the drawing before the visual is used.
            using var renderContext = visual.RenderOpen();

            // The solid fill has square corners. The rounded gradient is drawn over it and adds
            // the sheen.
            renderContext.DrawRectangle(s_solidBrush, null, constraint);
            renderContext.DrawRoundedRectangle(s_gradientBrush, null, constraint, 3.0, 3.0);

            return visual;
        }
    }
    /// <summary>
    /// Hides the popup.        
    /// </summary>
    public void HidePopup()
    {
        OnPopup(isVisible: false);
    }

    /// <summary>
    /// Shows the popup.        
    /// </summary>
    public void ShowPopup()
    {
        OnPopup(isVisible: true);
    }

    /// <summary>
    /// Determines whether the event can be merged with another
    /// </summary>
    /// <param name="eventToMerge">The event to merge.</param>
    /// <returns></returns>
    public bool CanMerge(ITimelineEvent eventToMerge)
    {
        // Any event of any type can be merged into a transaction. Merge only extends Duration.
        return true;
    }

    /// <summary>
    /// Merges the specified event to merge.
    /// </summary>
    /// <param name="eventToMerge">The event to merge.</param>
    public void Merge(ITimelineEvent eventToMerge)
    {
        // This records the duration from before the first merge. Later merges keep the first
        // value, so Reset always goes back to the constructed duration. The new span runs from
        // this event's start to the later of the two ends.
        if (!m_isMerged)
        {
            m_originalDuration = Duration;
            m_isMerged = true;
        }
        // get the max end time of the 2 events to get the event duration 
        Duration = TimeSpan.FromTicks(Math.Max(Duration.Ticks, (eventToMerge.EventTime + eventToMerge.Duration - EventTime).Ticks));
    }

    /// <summary>
    /// Resets the event to its initial state prior to merge (if it was merged)
    /// </summary>
    public void Reset()
    {
        // Only a merged event is restored, including one whose original duration was zero.
        if (m_isMerged)
        {
            Duration = m_originalDuration;
            m_originalDuration = TimeSpan.Zero;
            m_isMerged = false;
        }
    }

    #endregion

    private void OnPopup(bool isVisible)
    {
        Popup?.Invoke(this, new PopupEventArgs(isVisible, false));
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    private void Dispose(bool disposing)
    {
    }

    #region IDisposable Members

    /// <summary>
    /// Publicly callable Dispose Method.
    /// </summary>
    public void Dispose()
    {
        // Dispose of managed resources
        Dispose(true);
        // Unregister from the GC finalizer queue
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Finalizer that will get called by GC if you don't explicitly call dispose.
    /// </summary>
    ~TransactionEvent()
    {
        Dispose(false);
    }

    #endregion

    #region IEquatable Members

    /// <summary>
    /// Determines if current <see cref="ITimelineEvent"/> is equal to another.
    /// </summary>
    /// <param name="other"> The other timeline event. </param>
    /// <returns> True if the two timeline events are equal; False otherwise. </returns>
    public bool Equals(ITimelineEvent? other)
    {
        if (other is null)
        {
            return false;
        }

        // Description is not compared, so events that differ only in description count as equal.
        return Source == other.Source &&
               Duration == other.Duration &&
               EventTime == other.EventTime;
    }
    #endregion
}
