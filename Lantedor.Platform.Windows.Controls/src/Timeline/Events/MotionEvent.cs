using System;
using System.Windows;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;
using Lantedor.Synergis.Windows.Data.FeatureManager;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events;

/// <summary>
/// Represent an activity based motion within a camera.
/// </summary>
public sealed class MotionEvent : ITimelineEvent, IDisposable, IEquatable<ITimelineEvent>
{
    /// <summary>
    /// Merge bookkeeping. A zero in any of these three fields means no merge has been recorded
    /// since construction or the last Reset.
    /// </summary>
    private uint m_originalValue;
    private uint m_mergeTotal;
    private uint m_mergeCount;
    #region ITimelineEvent implementation

    /// <summary>
    /// Gets the source (area, cardholder ...) the event was created from / belongs to.
    /// The source cannot be <see cref="Guid"/>.Empty
    /// </summary>
    /// <value>The source.</value>
    public Guid Source { get; private set; }

    /// <summary>
    /// Gets the source (Camera ...) the event was created from / belongs to.
    /// The source cannot be <see cref="System.Guid"/>.Empty
    /// </summary>
    /// <value>The source.</value>
    public Guid Camera { get; private set; }

    /// <summary>
    /// Gets the duration of the timeline event
    /// </summary>
    /// <value>The duration.</value>
    public TimeSpan Duration { get; set; }

    /// <summary>
    /// Gets the time of the timeline event
    /// </summary>
    /// <value>The time.</value>
    public DateTime EventTime { get; set; }

    /// <summary>
    /// Gets whether the event is highlighted
    /// </summary>
    public bool IsHighlighted
    {
        // Always reports false, and the setter discards its value, so highlighting never changes
        // how this event is drawn.
        get => false;
        set { }
    }

    /// <summary>
    /// Gets the priority of the event
    /// </summary>
    public int Priority => 50;

    #endregion ITimelineEvent implementation
    /// <summary>
    /// Treated as a percentage when drawing: 100 fills the track height in bar mode and gives full
    /// opacity in compact mode.
    /// </summary>
    public uint Value { get; private set; }
    /// <summary>
    /// Raised whenever a popup should be shown or hidden
    /// </summary>
    public event EventHandler<PopupEventArgs>? Popup;

    // NOTE: Since it is possible to remove a MotionEvent after it's been merged with other events, we need to store some state
    //       so it can be reset to its pre-merged state. Merging occurs every time new events arrive or Timeline is updated, so
    //       there be many merges before the initial one is added to the TimelineTrack. We store the minimal amount of state
    //       and reset when necessary.
    //
    private readonly TimeSpan MinDuration  = TimeSpan.FromSeconds(20);
    private TimeSpan m_originalDuration = TimeSpan.Zero;

    /// <summary>
    /// Initializes a new instance of the <see cref="MotionEvent"/> class
    /// </summary>
    public MotionEvent(MotionEvent motionEvent)
    {
        // Only these five properties are copied. The copy starts with no merge state or Popup
        // handlers, so its Reset restores the values it was copied with.
        Source = motionEvent.Source;
        Camera = motionEvent.Camera;
        EventTime = motionEvent.EventTime;
        Duration = motionEvent.Duration;
        Value = motionEvent.Value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MotionEvent"/> class
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="camera">The camera.</param>
    /// <param name="beginTime">The timestamp.</param>
    public MotionEvent(Guid source, Guid camera, DateTime beginTime, TimeSpan duration, uint value)
    {
        Source = source;
        Camera = camera;
        EventTime = beginTime;
        Duration = duration;
        Value = value;
    }

    #region ITimelineEvent implementation
    public UIElement? GetPopupContent(IWorkspace workspace)
    {
        return default;
    }

    /// <summary>
    /// Gets the event's visual representation
    /// </summary>
    /// <param name="constraint">The constraint that will be provided to this event for rendering. This is the size of the parent timeline track.</param>
    /// <param name="msPerPixel">The Timeline's MillisecondsPerPixel</param>
    /// <returns></returns>
    public VisualInfo GetVisual(Rect constraint, double msPerPixel)
    {
        var visual = new DrawingVisual();
        var renderContext = visual.RenderOpen();

        Rect r = constraint;
        Color color = Colors.Green;

        // Only a true value selects compact mode. Any other value draws the bottom-aligned bar.
        if (FeatureAvailabilityManager.IsSecurityCenterCompact is true)
        {
            // In compact mode, the opacity of the motion event's color follows its value, like a loading bar.

            color = Colors.LimeGreen;

            // Values 0 and 1 are drawn fully transparent. From 2 up, alpha grows from 32 using
            // integer math: 2 gives 36, 50 gives 32 + 111 = 143, and 100 gives 255.
            if (Value < 2)
                color.A = 0;
            else
                color.A = (byte)(32 + 223 * Value / 100);
        }
        else
        {
            color = Colors.Green;
            color.A = 192;

            // The bar height is proportional to Value and anchored to the bottom. With a 40 px
            // track and Value 50, it is 20 px high at Y = 20.
            r.Height = constraint.Height * Value / 100;
            r.Y = constraint.Height - r.Height;

            color.A = 192;
        }

        renderContext.DrawRectangle(new SolidColorBrush(color), null, r);

        // Close the drawing context.
        renderContext.Close();

        // In compact mode r is still the whole constraint, so the returned size is the full track
        // size.
        return new VisualInfo(visual, r.Size, AlignmentX.Center, AlignmentY.Bottom);
    }

    /// <summary>
    /// Determines whether the event can be merged with another
    /// </summary>
    /// <param name="eventToMerge">The event to merge.</param>
    /// <returns></returns>
    public bool CanMerge(ITimelineEvent eventToMerge)
    {
        // Only other MotionEvents whose values differ by less than 50 qualify: 30 and 70 merge, 10
        // and 70 do not. The cast to long keeps the uint subtraction from wrapping when the other
        // value is smaller.
        var canMerge = false;

        // we combine from similar values
        if (eventToMerge is MotionEvent &&
            Math.Abs((long)((MotionEvent)eventToMerge).Value - Value) < 50)
        {
            canMerge = true;
        }

        return canMerge;
    }

    /// <summary>
    /// Merges the with another event.
    /// </summary>
    /// <param name="eventToMerge">The event to merge.</param>
    public void Merge(ITimelineEvent eventToMerge)
    {
        // This runs before Duration is overwritten, so only the first merge records the pre-merge
        // duration. The new Duration runs from this event's start to the later of the two ends:
        // 20 s at 10:00:00 merged with 20 s at 10:00:15 gives 35 s.
        if (m_originalDuration == TimeSpan.Zero)
        {
            // Since we store only one value for whole merge collection, we need to remember the
            // event's initial duration and identity to properly reset the time line's event.
            m_originalDuration = Duration;
        }

        // get the max end time of the 2 events to get the event duration 
        Duration = TimeSpan.FromTicks(Math.Max(Duration.Ticks, (eventToMerge.EventTime + eventToMerge.Duration - EventTime).Ticks));

        // Merging a non-motion event extends Duration but leaves Value and the average untouched.
        if (eventToMerge is MotionEvent motionEvent)
        {
            // Merge values and calculate new value. We need
            // size and average from the original value
            // and ignore the existing total. We need to recalc
            // the total as each event is merged as we are only storing
            // the last value.
            if (m_mergeTotal == 0)
            {
                // Set to our values. We have to include the orignal events
                // value so we can recalc the total correctly.
                m_mergeTotal = Value;
                // Counts this event's own value as the first sample of the running average.
                m_mergeCount = 1;
            }
            
            // Merge new values
            m_mergeTotal += motionEvent.Value;
            // Running integer average. 40 merged with 60 gives 100 / 2 = 50, and a further 80
            // gives 180 / 3 = 60. Division truncates, so 40 and 61 give 50.
            m_mergeCount += 1;

            // Captured before Value is overwritten below, so Reset can restore the pre-merge
            // value.
            if (m_originalValue == 0)
                m_originalValue = Value;

            // Set to new value. This only works because we aren't on a long timeline
            // where multiple minutes of a camera with a motion event is conjoined. This
            // is the case in heatmaps but we use a different algorithm there.
            Value = m_mergeTotal / m_mergeCount;
        }
    }

    /// <summary>
    /// Resets the event to its initial state prior to merge (if it was merged)
    /// </summary>
    public void Reset()
    {
        // These are cleared first, so the next Merge restarts the average from the restored Value
        // rather than adding to the old total.
        m_mergeTotal = 0;
        m_mergeCount = 0;

        if (m_originalDuration != TimeSpan.Zero)
        {
            Duration = m_originalDuration;
            m_originalDuration = TimeSpan.Zero;
        }

        if (m_originalValue != 0)
        {
            Value = m_originalValue;
            m_originalValue = 0;
        }
    }

    private void OnPopup(bool isVisible)
    {
        Popup?.Invoke(this, new PopupEventArgs(isVisible, false));
    }

    #endregion Methods defined in ITimelineEvent interface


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
    ~MotionEvent()
    {
        Dispose(false);
    }

    #endregion

    #region IEquatable Members

    /// <summary>
    /// Returns true if this event is equal to the specified one.
    /// </summary>
    /// <param name="other"> The other timeline event. </param>
    /// <returns> True if the two timeline events are equal; False otherwise. </returns>
    public bool Equals(ITimelineEvent? other)
    {
        if(other is null)
        {
            return false;
        }

        // Duration and Value change on Merge, so a merged event no longer equals an unmerged copy
        // of itself.
        var isEqual = Source == other.Source &&
                  Duration == other.Duration &&
                  EventTime == other.EventTime;

        if (other is MotionEvent)
        {
            isEqual &= Camera == ((MotionEvent)other).Camera;
            isEqual &= Value == ((MotionEvent)other).Value;
        }

        return isEqual;
    }

    #endregion
}
