using System.Windows;
using System.Windows.Input;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    public partial class IncidentEventCtl
    {
        #region Properties
        
        /// <summary>
        /// Gets the playback event for this control.
        /// </summary>
        public IncidentEvent Event { get; private set; }

        public bool IsHighlighted
        {
            get => (bool)GetValue(IsHighlightedProperty);
            set => SetValue(IsHighlightedProperty, value); 
        }

        /// <summary>
        /// The default is false. Every change is forwarded to OnIsHighlightedChanged on the
        /// instance.
        /// </summary>
        public static readonly DependencyProperty IsHighlightedProperty = DependencyProperty.Register("IsHighlighted", typeof(bool), typeof(IncidentEventCtl), new PropertyMetadata(false, OnPropertyIsHighlightedChanged));

        #endregion

        #region Constructors And Destructors

        /// <summary>Initializes a new instance of the <see cref="IncidentEventCtl" /> class.</summary>
        public IncidentEventCtl()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>Initializes the specified playback event.</summary>
        /// <param name="playbackEvent">The playback event.</param>
        public void Initialize(IncidentEvent playbackEvent)
        {
            Event = playbackEvent;
            // Copies the owning event's highlight state, so a highlight set before this control
            // existed still applies.
            IsHighlighted = playbackEvent.IsHighlighted;
        }

        #endregion

        #region Protected Methods

        #region Properties Changed Callbacks

        private void OnIsHighlightedChanged()
        {
        }

        /// <summary>Called when [property event changed].</summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        public static void OnPropertyIsHighlightedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Dependency property callbacks are static, so this one dispatches to the instance
            // whose value changed.
            if (d is IncidentEventCtl incidentEventCtl)
                incidentEventCtl.OnIsHighlightedChanged();
        }

        #endregion

        #region Control Events
        
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Event is null until Initialize runs, so hovering before that does nothing.
            Event?.ShowPopup();
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            Event?.HidePopup();
        }
        #endregion

        #region Disposable

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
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
        /// Finalizes an instance of the <see cref="IncidentEventCtl"/> class.
        /// </summary>
        ~IncidentEventCtl()
        {
            // The finalizer passes false, so no managed state is touched.
            Dispose(false);
        }
        #endregion

        #endregion

    }
}
