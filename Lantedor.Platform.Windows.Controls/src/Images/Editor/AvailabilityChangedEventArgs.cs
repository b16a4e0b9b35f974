using System;

namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    /// <summary>
    /// The event args for the availability changed event.
    /// </summary>
    public sealed class AvailabilityChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a value indicating whether the image surface editor is available for adding/moving/rescaling
        /// </summary>
        public bool IsAvailable { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AvailabilityChangedEventArgs"/> class
        /// </summary>
        /// <param name="isAvailable">a value indicating whether the image surface editor is available for adding/moving/rescaling.</param>
        public AvailabilityChangedEventArgs(bool isAvailable)
        {
            // Set once at construction; the private setter keeps the value fixed for every handler
            // of the same event.
            IsAvailable = isAvailable;
        }
    }
}
