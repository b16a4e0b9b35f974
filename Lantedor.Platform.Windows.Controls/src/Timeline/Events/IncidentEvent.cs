using System;
using System.Windows;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    ///     Timeline event for the incident
    /// </summary>
    public sealed class IncidentEvent : ITimelineEventPopup
    {
        #region Variables

        /// <summary>
        /// Created on the first GetVisual call and reused after that; Dispose releases it and sets
        /// it back to null.
        /// </summary>
        private IncidentEventCtl m_visual;
        /// <summary>
        /// Built by the first GetPopupContent call and kept, so later hovers refresh the same
        /// control instead of creating a new one.
        /// </summary>
        private IncidentPopupCtl m_popup;
        private bool m_isHighlighted;

        #endregion

        #region Properties

        /// <summary>
        ///     In order to get the popup on the Playback Timeline to update when deleting an incident, this property must be set to
        ///     true.
        /// </summary>
        public bool AsyncClose => true;

        /// <summary>
        ///     Gets the unique identifier of the source.
        /// </summary>
        public Guid Source { get; }

        /// <summary>
        ///     Gets the duration.
        /// </summary>
        /// <value>The duration.</value>
        public TimeSpan Duration => TimeSpan.Zero;

        /// <summary>
        ///     Gets the press time.
        /// </summary>
        /// <value>The press time.</value>
        public DateTime EventTime { get; private set; }

        /// <summary>
        ///     Gets the source of the timeline event
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is highlighted.
        /// </summary>
        /// <value><c>true</c> if this instance is highlighted; otherwise, <c>false</c>.</value>
        public bool IsHighlighted
        {
            get => m_isHighlighted;
            set
            {
                // The value is stored even when no visual exists yet. IncidentEventCtl.Initialize
                // copies it, so a highlight set before the first draw still applies.
                m_isHighlighted = value;
                if (m_visual != null)
                {
                    m_visual.IsHighlighted = m_isHighlighted;
                }
            }
        }

        /// <summary>
        ///     Gets or sets the title of the event.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the details of the event.
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Gets the priority of this event.
        /// </summary>
        /// <value>The priority of this event.</value>
        public int Priority => 50;
        #endregion

        #region Public Events

        /// <summary>Occurs when a timeline event is being hovered over.</summary>
        public event EventHandler<PopupEventArgs> Popup;

        #endregion

        #region Constructors And Destructors

        /// <summary>Initializes a new instance of the <see cref="IncidentEvent" /> class.</summary>
        /// <param name="source">The source id of the event.</param>
        /// <param name="id">The id of the incident.</param>
        /// <param name="eventTime">The date time.</param>
        /// <param name="title">The incident title.</param>
        /// <param name="notes">The incident details.</param>
        public IncidentEvent(Guid source, Guid id, DateTime eventTime, string title, string notes)
        {
            Source = source;
            Id = id;
            EventTime = eventTime;
            Title = title;
            Notes = notes;
        }

        #endregion

        #region Public Methods

        /// <summary>Gets the popup content.</summary>
        /// <param name="workspace">The workspace.</param>
        public UIElement GetPopupContent(IWorkspace workspace)
        {
            // The first request builds the popup. Later requests call Update, so a title or notes
            // changed through Update(IIncident) appear on the next hover.
            if (m_popup == null)
            {
                m_popup = new IncidentPopupCtl();
                m_popup.Initialize(workspace, this);
            }
            else
            {
                m_popup.Update();
            }
            return m_popup;
        }

        /// <summary>Gets the visual representation of this timeline event.</summary>
        /// <param name="constraint">Constraint. This is the preferred rectangle that this visual is recommended to fit into.</param>
        /// <param name="pixelsPerMs">The pixels per ms. Used to draw the event in relation to video.</param>
        public VisualInfo GetVisual(Rect constraint, double pixelsPerMs)
        {
            if (m_visual == null)
            {
                m_visual = new IncidentEventCtl();
                m_visual.Initialize(this);
            }

            // The same control is reused on every redraw, and its size and margin are set again on
            // each call.
            m_visual.Height = constraint.Height;

            // pixelsPerMs will be smallest (most zoomed in) when 125,000. Goes up from there.
            var width = (125000.0 - pixelsPerMs) / 10000;
            width = Math.Min(width, 7.0);
            width = Math.Max(7.0, width);

            m_visual.Width = width;
            m_visual.Height = 10;
            // The negative top margin moves the marker 3 pixels above its top-aligned slot.
            m_visual.Margin = new Thickness(0, -3.0, 0, 0);

            return new VisualInfo(m_visual, System.Windows.Media.AlignmentX.Center, System.Windows.Media.AlignmentY.Top);
        }

        /// <summary>
        /// Hides the popup.
        /// </summary>
        public void HidePopup()
        {
            OnPopup(false);
        }

        /// <summary>
        /// Shows the popup.
        /// </summary>
        public void ShowPopup()
        {
            OnPopup(true);
        }

        /// <summary>
        /// Close the popup.
        /// </summary>
        public void ClosePopup()
        {
            // This is the only path that sends forceClose as true. The incident popup calls it
            // before opening its modal dialog.
            OnPopup(false, true);
        }

        #region ITimelineEvent implementation
        
        /// <summary>
        /// Incidents are never merged, so Merge and Reset have nothing to do.
        /// </summary>
        public bool CanMerge(ITimelineEvent eventToMerge)
        {
            return false;
        }

        public void Merge(ITimelineEvent eventToMerge)
        {
        }

        public void Reset()
        {
        }

        #endregion

        /// <summary>
        /// Updates the instance
        /// </summary>
        /// <param name="incident">The incident.</param>
        /// <exception cref="System.ArgumentNullException">incident is <see langword="null" /> (<see langword="Nothing" /> in Visual Basic) .</exception>
        public void Update(Synergis.Common.Interfaces.DatastoreProxy.Workflows.IIncident incident)
        {
            // Update replaces Id, time, title and notes but keeps Source, so the event stays on
            // the same timeline source.
            if (incident == null)
            {
                throw new ArgumentNullException();
            }
            Id = incident.Guid;
            EventTime = incident.Timestamp;
            Title = incident.Title;
            Notes = incident.Notes;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called when the popup must be (hidden appears).
        /// </summary>
        private void OnPopup(bool isVisible)
        {
            Popup?.Invoke(this, new PopupEventArgs(isVisible, false));
        }

        /// <summary>
        /// Only ClosePopup calls this overload; the single-argument overload always sends
        /// forceClose as false.
        /// </summary>
        private void OnPopup(bool isVisible, bool forceClose)
        {
            Popup?.Invoke(this, new PopupEventArgs(isVisible, forceClose));
        }

        #endregion

        #region Disposable

        private void Dispose(bool disposing)
        {
            // When called from the finalizer, nothing is released, because the visual is a managed
            // object that may already be finalized.
            if (!disposing)
                return;

            if (m_visual != null)
            {
                m_visual.Dispose();
                m_visual = null;
            }
        }

        /// <summary>Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Finalizes an instance of the <see cref="IncidentEvent" /> class.</summary>
        ~IncidentEvent()
        {
            Dispose(false);
        }

        #endregion
        #region IEquatable

        /// <summary>
        /// Evaluates whether the specified object is equal to the current object
        /// </summary>
        /// <param name="other">The other object</param>
        /// <returns>True if the specified object is equal to the current object, false if not</returns>
        public bool Equals(ITimelineEvent other)
        {
            if (other == null)
                return false;

            // Id, Title and Notes are not compared, so two incidents on the same source at the
            // same time compare equal.
            var equal = Source == other.Source &&
                Duration == other.Duration && EventTime == other.EventTime;

            return equal;
        }

        #endregion
    }
}
