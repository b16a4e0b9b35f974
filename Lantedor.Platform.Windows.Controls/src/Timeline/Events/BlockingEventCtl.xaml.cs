using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// Interaction logic for BlockingEventCtl.xaml
    /// </summary>
    public partial class BlockingEventCtl
    {
        #region Properties

        /// <summary>
        /// Gets the event associated with this control.
        /// </summary>      
        public BlockingEvent Event { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BlockingEventCtl" /> class.
        /// </summary>
        public BlockingEventCtl()
        {
            // Loads the XAML and wires the rectangle's MouseEnter and MouseLeave to the handlers
            // below.
            InitializeComponent();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes the blocking event visual.
        /// </summary>
        /// <param name="playbackEvent">The BlockingEvent event.</param>
        public void Initialize(BlockingEvent playbackEvent)
        {
            // BlockingEvent.GetVisual calls this once, when it first creates the control. Before
            // that, Event is null.
            Event = playbackEvent;
        }

        #endregion

        #region Popup Methods

        /// <summary>
        /// Called when the mouse enters the popup visual
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering before Initialize does nothing, rather than failing on a null Event.
            if (Event != null)
            {
                Event.ShowPopup();
            }
        }

        /// <summary>
        /// Called when the mouse's left the popup visual
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (Event != null)
            {
                // Uses the same event as the show, so listeners receive a matching hide for each
                // show.
                Event.HidePopup();
            }
        }
        #endregion
    }
}
