using System;
using System.Windows.Media.Imaging;

namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    /// <summary>
    /// The event args for the image source changed event.
    /// </summary>
    public sealed class SourceChangedEventArgs : DataChangedEventArgs<BitmapSource>
    {
        /// <summary>
        /// Gets the id of the one that originated the change
        /// </summary>
        public Guid ChangeOriginator { get; private set; }

        /// <summary>
        /// Gets the new source of the image
        /// </summary>
        public BitmapSource NewSource => NewData;

        /// <summary>
        /// Initializes a new instance of the <see cref="SourceChangedEventArgs"/> class
        /// </summary>
        /// <param name="changeOriginator">The change originator Id.</param>
        /// <param name="newSource">The new image.</param>
        public SourceChangedEventArgs(Guid changeOriginator, BitmapSource newSource)
        {
            // The originator id lets a listener recognise and ignore changes it raised itself. No
            // old source is stored, so the inherited old data stays at its default.
            ChangeOriginator = changeOriginator;
            NewData = newSource;
        }
    }
}
