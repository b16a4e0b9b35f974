using System;
using System.Windows;
using System.Windows.Input;
using Lantedor.Serialization;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;
using Lantedor.VideoSurveillance.Common;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// Interaction logic for BookmarkEventCtl.xaml
    /// </summary>
    public partial class BookmarkEventCtl : IDisposable
    {
        #region Properties

        /// <summary>
        /// Gets the playback event for this control.
        /// </summary>
        public BookmarkEvent Event { get; private set; }

        /// <summary>Gets or sets a value indicating whether the mouse is over the control.</summary>
        /// <value><c>true</c> if the mouse is over the control; otherwise, <c>false</c>.</value>
        public bool IsHighlighted
        {
            get => (bool)GetValue(IsHighlightedProperty);
            set => SetValue(IsHighlightedProperty, value);
        }

        #region Dependancy Property definitions

        /// <summary>
        /// The default is false. Every change is forwarded to OnIsHighlightedChanged on the
        /// instance.
        /// </summary>
        public static readonly DependencyProperty IsHighlightedProperty = DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(BookmarkEventCtl), new PropertyMetadata(false, OnPropertyIsHighlightedChanged));

        #endregion
        #endregion

        #region Constructors And Destructors

        /// <summary>Initializes a new instance of the <see cref="BookmarkEventCtl" /> class.</summary>
        public BookmarkEventCtl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>Initializes with the timeline event.</summary>
        /// <param name="playbackEvent">ITimelineEvent object.</param>
        public void Initialize(BookmarkEvent playbackEvent)
        {
            Event = playbackEvent;
            // Copies the owning event's highlight state, so a highlight set before this control
            // existed still applies.
            IsHighlighted = playbackEvent.IsHighlighted;
        }

        #endregion

        #region Protected Methods

        /// <summary>Called when [is highlighted changed].</summary>
        protected void OnIsHighlightedChanged()
        {
        }

        private void SubscribeEvent(ITimelineEvent timelineEvent)
        {
        }

        private void UnsubscribeEvent(ITimelineEvent timelineEvent)
        {
        }

        #region Properties Changed Callbacks

        private static void OnPropertyEventChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BookmarkEventCtl timelineEventControl)
            {
                timelineEventControl.UnsubscribeEvent(e.OldValue as ITimelineEvent);
                timelineEventControl.SubscribeEvent(e.NewValue as ITimelineEvent);
            }
        }

        /// <summary>
        /// Dependency property callbacks are static, so this one dispatches to the instance whose
        /// value changed.
        /// </summary>
        private static void OnPropertyIsHighlightedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BookmarkEventCtl timelineEventControl)
                timelineEventControl.OnIsHighlightedChanged();
        }
        #endregion

        #region Control Events
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Event is null before Initialize and after Dispose, so hovering then does nothing.
            Event?.ShowPopup();
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            Event?.HidePopup();
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only a Ctrl-click on a bookmark that has custom data copies anything. The Ctrl state
            // is read through Windows Forms, not from the WPF mouse event.
            if (System.Windows.Forms.Control.ModifierKeys.HasFlag(System.Windows.Forms.Keys.Control) && Event?.XmlData != null)
            {
                // The notes are copied when the custom data has no path.
                var path = Event.Notes;

                var info = SerializationHelper.Deserialize<BwcUnplayableVideoBookmark>(Event.XmlData);
                // A null deserialization result or an empty Path keeps the notes as the copied
                // text.
                if (info != null && !info.Path.IsNullOrEmpty())
                {
                    path = info.Path;
                }
                
                // Clipboard.SetText throws when the clipboard cannot be opened or the text is
                // null. In that case the click copies nothing and raises no error.
                try
                {
                    Clipboard.SetText(path);
                }
                catch
                {

                    // ignored
                }
            }
        }

        #endregion

        #region Disposable

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing Event stops hover and Ctrl-click from reaching the bookmark.
                // BookmarkEvent.GetVisual attaches it again if the control is reused.
                UnsubscribeEvent(Event);
                Event = null;
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="Lantedor.Platform.Windows.Controls.Timeline.Events.BookmarkEventCtl"/> class.
        /// </summary>
        ~BookmarkEventCtl()
        {
            Dispose(false);
        }
        #endregion

        #endregion
    }
}
