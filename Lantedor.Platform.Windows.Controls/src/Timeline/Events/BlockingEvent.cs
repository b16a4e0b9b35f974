using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Interfaces.Video;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// Defines a blocking event for the timeline.
    /// </summary>
    /// <seealso cref="Lantedor.Synergis.Common.Interfaces.PlaybackTimeline.ITimelineEvent" />
    public class BlockingEvent : ITimelineEvent, IDisposable, IEquatable<ITimelineEvent>
    {
        #region Recycled Members

        /// <summary>
        /// Created on first use and reused by later GetVisual calls, so one control serves this
        /// event.
        /// </summary>
        private BlockingEventCtl m_visual;
        /// <summary>
        /// Created on first use by GetPopupContent and reused. It is protected so derived classes
        /// reach the same instance.
        /// </summary>
        protected BlockingPopupCtl m_popup;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the unique id of the event's source.
        /// </summary>
        public Guid Source { get; private set; }

        /// <summary>
        /// Gets the unique id of the camera this event is associated to.
        /// </summary>
        public Guid Camera { get; private set; }

        /// <summary>
        /// Gets the event duration.
        /// </summary>
        public TimeSpan Duration { get; private set; }

        /// <summary>
        /// Gets the time at which the event occurred.
        /// </summary>
        public DateTime EventTime { get; private set; }

        /// <summary>
        /// Gets a boolean to set to make a timeline item highlighted.
        /// </summary>
        public bool IsHighlighted { get { return false; } set { } }

        /// <summary>
        /// Gets the priority at which to show timeline items.  Higher value will be shown on top of lower values.
        /// </summary>
        public int Priority { get { return 10; } }

        /// <summary>
        /// Gets the security level of the blocking event
        /// </summary>
        public int BlockLevel { get; private set; }

        #endregion

        #region Public Events
        /// <summary>
        /// Notifies when the popup should be shown or hidden.
        /// </summary>
        public event EventHandler<PopupEventArgs> Popup;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BlockingEvent"/> class.
        /// </summary>
        public BlockingEvent(Guid source, Guid camera, DateTime beginTime, DateTime endTime, int blockLevel)
            : this(source, camera, beginTime, endTime - beginTime, blockLevel)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BlockingEvent"/> class.
        /// </summary>
        public BlockingEvent(Guid source, Guid camera, DateTime beginTime, TimeSpan duration, int blockLevel)
        {
            // The DateTime overload passes endTime minus beginTime here; for example, 10:00 to
            // 10:05 gives five minutes.
            Source = source;
            Camera = camera;
            EventTime = beginTime;
            Duration = duration;
            BlockLevel = blockLevel;

        }
        #endregion

        #region Event Blocking

        /// <summary>
        /// Retrieves the list of Blocking Events that should be shown to the current user based on its security level.
        /// </summary>
        /// <param name="kvpBlocking">The list of blocking data to convert into events</param>
        /// <param name="userSecurityLevel">The user's security level</param>
        public static List<ITimelineEvent> RetrieveBlockingEvents(List<KeyValuePair<DateTime, BlockingPreviewData>> kvpBlocking, int userSecurityLevel)
        {
            // Entries are paired in list order, not by time: each 4127u entry opens a span and the
            // next 4128u entry closes it. An empty list returns an empty list.
            var lstBlockingEvents = new List<ITimelineEvent>();

            // A closing entry with no opening before it uses these values, DateTime.MinValue and
            // level 0, as its start.
            DateTime startBlockingTime = DateTime.MinValue;
            int blockingElevel = 0;
            // Starts true so that a list with no visible opening entry adds no trailing span.
            bool isCurrentBlockingFinished = true;

            foreach (var kvp in kvpBlocking)
            {
                // Entries whose UserLevel is below userSecurityLevel are skipped completely,
                // whether they open or close a span.
                if (userSecurityLevel <= kvp.Value.UserLevel)
                {
                    // A second opening before any closing replaces the pending start time and
                    // level, so only the later one is used.
                    if (kvp.Value.EventType == 4127u)
                    {
                        startBlockingTime = kvp.Key;
                        blockingElevel = kvp.Value.BlockLevel;
                        isCurrentBlockingFinished = false;
                    }

                    // This check is separate from the one above, so it also sees the entry that
                    // was just tested there. A closing uses whatever start and level were last
                    // recorded.
                    if (kvp.Value.EventType == 4128u)
                    {
                        // Source and Camera are Guid.Empty for every span built here, so Equals
                        // compares these spans only by time and duration.
                        lstBlockingEvents.Add(new BlockingEvent(Guid.Empty, Guid.Empty, startBlockingTime, kvp.Key, blockingElevel));
                        isCurrentBlockingFinished = true;
                    }
                }
            }

            // A span still open after the last entry is kept and ends at DateTime.MaxValue, so its
            // duration covers everything after its start.
            if (!isCurrentBlockingFinished)
            {
                lstBlockingEvents.Add(new BlockingEvent(Guid.Empty, Guid.Empty, startBlockingTime, DateTime.MaxValue, blockingElevel));
            }

            return lstBlockingEvents;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets an object that represents the popup for this event.
        /// </summary>
        /// <param name="workspace">The current workspace.</param>
        /// <returns>An object that represents the popup window.</returns>
        public UIElement GetPopupContent(IWorkspace workspace)
        {
            // The popup is built once. Its message comes from BlockLevel, which only the
            // constructor sets.
            if (m_popup == null)
            {
                m_popup = new BlockingPopupCtl();
                m_popup.Initialize(this);
            }

            return m_popup;
        }

        /// <summary>
        /// Returns the visual representation.
        /// </summary>
        /// <param name="constraint">The space available to represent the event.</param>
        /// <param name="msPerPixel">The time per pixel can be useful to determine details to show or hide.</param>
        /// <returns>An object that represents the visual and its desired size</returns>
        public VisualInfo GetVisual(System.Windows.Rect constraint, double msPerPixel)
        {
            if (m_visual == null)
            {
                m_visual = new BlockingEventCtl();
                m_visual.Initialize(this);
            }

            // Size is set again on every call because the same control is reused while the
            // constraint changes.
            m_visual.Width = constraint.Width;
            m_visual.Height = constraint.Height;
            return new VisualInfo(m_visual, constraint.Size, System.Windows.Media.AlignmentX.Right, System.Windows.Media.AlignmentY.Top);
        }

        /// <summary>
        /// Indicates whether the specified event can be merged into the current one.
        /// </summary>
        /// <param name="eventToMerge">The event to evaluate.</param>
        /// <returns><c>True</c> if the two events can be merged; otherwise, <c>false</c>.</returns>
        public bool CanMerge(ITimelineEvent eventToMerge)
        {
            return true;
        }
        /// <summary>
        /// TimeSpan.Zero marks that no merge has been recorded since construction or the last
        /// Reset.
        /// </summary>
        TimeSpan m_originalDuration = TimeSpan.Zero;

        /// <summary>
        /// Merges the event with the current one.
        /// </summary>
        /// <param name="eventToMerge">The event to merge.</param>
        public void Merge(ITimelineEvent eventToMerge)
        {
           // Only the first merge stores the original duration, so Reset restores it after any
           // number of merges.
           if (m_originalDuration == TimeSpan.Zero)
                m_originalDuration = Duration;
            // Keeps this start and ends at the later of the two ends. For example, start 10:00 and a
            // merged event at 10:03 lasting 10 minutes give 13 minutes.
            Duration = TimeSpan.FromTicks(Math.Max(Duration.Ticks, (eventToMerge.EventTime + eventToMerge.Duration - EventTime).Ticks));
        }

        /// <summary>
        /// Restores the event duration it had before any merge.
        /// </summary>
        public void Reset()
        {
            // With no recorded merge there is nothing to restore. Clearing the marker lets the
            // next merge store the duration afresh.
            if (m_originalDuration != TimeSpan.Zero)
            {
                Duration = m_originalDuration;
                m_originalDuration = TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Asks the control to hide any popup that may be displayed.
        /// </summary>
        public void HidePopup()
        {
            OnPopup(false);
        }

        /// <summary>
        /// Asks the control to show any popup that it may have.
        /// </summary>
        public void ShowPopup()
        {
            OnPopup(true);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Raises the <see cref="E:Popup" /> event.
        /// </summary>
        /// <param name="isVisible">if set to <c>true</c> provide show popup event; otherwise, provide hide popup event.</param>
        private void OnPopup(bool isVisible)
        {
            // ?. reads Popup once, so the event is raised only when handlers exist and a
            // concurrent unsubscribe can't leave a null call.
            Popup?.Invoke(this, new PopupEventArgs(isVisible, false));
        }
        #endregion

        #region Dispose Pattern
        /// <summary>
        /// Releases the resources used by this <see cref="BlockingEvent"/> instance.
        /// </summary>
        /// <param name="disposing">
        /// <c>False</c> if called by the finalizer -- i.e. from non-deterministic
        /// finalization, <c>true</c> if called by normal IDisposable.Dispose()
        /// call.</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="BlockingEvent"/> class.
        /// Performs actions when the garbage collector is forced to release 
        /// the unmanaged resources referenced by this object.
        /// </summary>
        ~BlockingEvent()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases all resource used by this <see cref="BlockingEvent"/> instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running Dispose(false) after an explicit Dispose.
            GC.SuppressFinalize(this);
        }
        #endregion

        #region IEquatable<ITimelineEvent> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// True if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        public bool Equals(ITimelineEvent other)
        {
            if (other == null)
                return false;
            // Camera and BlockLevel are not compared. Duration changes with Merge and Reset, so
            // equality with a given event can change too.
            bool areEqual = (Source == other.Source &&
                Duration == other.Duration &&
                EventTime == other.EventTime);
            return areEqual;
        }
        #endregion
    }
}
