using System;
using System.Windows;
using System.Windows.Media;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    ///     Bookmark event on the timeline.
    /// </summary>
    public class BookmarkEvent : ITimelineEventPopup
    {
        #region Variables

        private BookmarkEventCtl m_visual;
        /// <summary>
        /// Protected so that subclasses overriding GetPopupContent can reuse or replace it.
        /// </summary>
        protected BookmarkPopupCtl m_popup;
        private bool m_isHighlighted;

        #endregion

        #region Properties

        /// <summary>
        /// Bookmarks close their popup synchronously, unlike incidents.
        /// </summary>
        public bool AsyncClose => false;

        /// <summary>
        ///     Gets the unique identifier of the source.
        /// </summary>
        public Guid Source { get; }

        /// <summary>
        ///     Gets the unique identifier of the camera.
        /// </summary>
        public Guid Camera { get; private set; }

        /// <summary>
        ///     Gets the duration.
        /// </summary>
        /// <value>The duration.</value>
        public TimeSpan Duration => TimeSpan.Zero;

        /// <summary>
        ///     Gets the press time.
        /// </summary>
        /// <value>The press time.</value>
        public DateTime EventTime { get; }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is highlighted.
        /// </summary>
        /// <value><c>true</c> if this instance is highlighted; otherwise, <c>false</c>.</value>
        public bool IsHighlighted
        {
            get => m_isHighlighted;
            set
            {
                m_isHighlighted = value;
                // The value is stored even without a visual. BookmarkEventCtl.Initialize copies it
                // when the control is created.
                if (m_visual != null)
                {
                    m_visual.IsHighlighted = m_isHighlighted;
                }
            }
        }

        /// <summary>Gets the notes.</summary>
        /// <value>The notes.</value>
        public string Notes { get; private set; }

        /// <summary>Gets the custom data.</summary>
        /// <value>The custom data.</value>
        public string XmlData { get; }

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

        /// <summary>Initializes a new instance of BookmarkEvent class.</summary>
        /// <param name="source">      The source.</param>
        /// <param name="camera">      The camera id.</param>
        /// <param name="eventTime">   The date time.</param>
        /// <param name="notes">       The bookmark details.</param>
        /// <param name="xmlData">     The custom data.</param>
        public BookmarkEvent(Guid source, Guid camera, DateTime eventTime, string notes, string xmlData = null)
        {
            Source = source;
            Camera = camera;
            EventTime = eventTime;
            Notes = notes;
            XmlData = xmlData;
        }

        #endregion

        #region Public Methods
        public virtual UIElement GetPopupContent(IWorkspace workspace)
        {
            // Built once and never refreshed. Notes can only be set by the constructor, so the
            // content matches the event for its whole life.
            if (m_popup == null)
            {
                m_popup = new BookmarkPopupCtl();
                m_popup.Initialize(workspace, this);
            }

            return m_popup;
        }

        public VisualInfo GetVisual(Rect constraint, double msPerPixel)
        {
            if (m_visual == null)
            {
                m_visual = new BookmarkEventCtl();
                m_visual.Initialize(this);
            }
            else if(m_visual.Event == null)
            {
                m_visual.Initialize(this);
            }

            m_visual.Height = constraint.Height;

            // pixelsPerMs will be smallest (most zoomed in) when 125,000. Goes up from there.
            var width = (125000.0 - msPerPixel) / 10000;
            width = Math.Min(width, 7.0);
            width = Math.Max(7.0, width);

            m_visual.Width = width;
            m_visual.Height = 10;
            m_visual.Margin = new Thickness(0, -3.0, 0, 0);

            return new VisualInfo(m_visual, AlignmentX.Center, AlignmentY.Top);
        }

        public void HidePopup()
        {
            OnPopup(false);
        }

        public void ShowPopup()
        {
            OnPopup(true);
        }
        #endregion

        #region ITimelineEvent implementation

        /// <summary>
        /// Bookmarks are never merged, so Merge and Reset have nothing to do.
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

        #region Private Methods

        /// <summary>
        /// Called when the popup appears (hidden visible).
        /// </summary>
        private void OnPopup(bool isVisible)
        {
            Popup?.Invoke(this, new PopupEventArgs(isVisible, false));
        }

        #endregion

        #region Disposable

        /// <summary>
        /// Virtual so subclasses can release their own resources. An override must call this method
        /// so the visual is still disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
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

        /// <summary>Finalizes an instance of the <see cref="BookmarkEvent" /> class.</summary>
        ~BookmarkEvent()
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

            // The base fields compare the same way as for the other timeline events. Camera, notes
            // and custom data are compared only when the other side is also a bookmark.
            var equal = Source == other.Source &&
                Duration == other.Duration && EventTime == other.EventTime;

            if (other is BookmarkEvent bookmark)
            {
                equal = equal && Camera == bookmark.Camera && Notes == bookmark.Notes && XmlData == bookmark.XmlData;
            }

            return equal;
        }

        #endregion
    }
}
