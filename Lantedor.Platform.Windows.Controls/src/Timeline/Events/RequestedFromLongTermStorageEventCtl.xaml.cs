using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;

namespace Lantedor.Platform.Windows.Controls.Timeline.Events
{
    /// <summary>
    /// Interaction logic for RequestedFromLongTermStorageEventCtl.xaml
    /// </summary>
    public partial class RequestedFromLongTermStorageEventCtl
    {
        #region Properties

        /// <summary>
        /// Gets the event associated with this control.
        /// </summary>
        public RequestedFromLongTermStorageEvent Event { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestedFromLongTermStorageEventCtl" /> class.
        /// </summary>
        public RequestedFromLongTermStorageEventCtl()
        {
            // Loads the XAML and wires the rectangle's MouseEnter and MouseLeave to the handlers
            // below.
            InitializeComponent();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes the long-term event visual.
        /// </summary>
        /// <param name="longTermStorageEvent">The long term storage event.</param>
        public void Initialize(RequestedFromLongTermStorageEvent longTermStorageEvent)
        {
            // Until this is called Event is null, and hovering shows no popup. A later call
            // replaces the event.
            Event = longTermStorageEvent;
        }

        #endregion

        #region Popup Methods

        /// <summary>
        /// Called on Timeline show LTS popup event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // The event raises its own Popup notification. This control only forwards the hover.
            Event?.ShowPopup();
        }

        /// <summary>
        /// Called on Timeline hide LTS popup event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Hiding goes through the same event, so the handler that showed the popup receives
            // the matching hide.
            Event?.HidePopup();
        }

        #endregion
    }
}
