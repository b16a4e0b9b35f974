using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Event arguments raised when a view window must be restored.
    /// </summary>
    public class ViewWindowRestoredEventArgs : EventArgs
    {

        /// <summary>
        /// Gets a Vew window setting that must be restored
        /// </summary>
        public VideoSurveillance.Common.DigitalPtzCoordinates DigitalPtzCoordinates { get; }

        /// <summary>
        /// Creates a new instance of <see cref="ViewWindowRestoredEventArgs" /> with the specified values.
        /// </summary>
        /// <param name="viewWindow">The view window to restore.</param>
        /// <param name="digitalPtzCoordinates">The digital PTZ coordinates to restore.</param>
        public ViewWindowRestoredEventArgs(System.Windows.Rect viewWindow, VideoSurveillance.Common.DigitalPtzCoordinates digitalPtzCoordinates)
        {
            // The rectangle and the digital PTZ coordinates travel together, so a handler can
            // restore both the view window and the digital zoom state. ViewWindow keeps a public
            // setter, so a handler may replace it.
            ViewWindow = viewWindow;
            // Read-only after construction, unlike ViewWindow, which any handler can overwrite.
            DigitalPtzCoordinates = digitalPtzCoordinates;
        }

        /// <summary>
        /// Vew window setting that must be restored
        /// </summary>
        public System.Windows.Rect ViewWindow { get; set; }
    }
}
