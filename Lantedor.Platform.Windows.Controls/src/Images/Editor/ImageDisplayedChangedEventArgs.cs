namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    using System.Windows;

    /// <summary>
    /// The event args for the image displayed changed event.
    /// </summary>
    public sealed class ImageDisplayedChangedEventArgs : DataChangedEventArgs<Size>
    {
        /// <summary>
        /// Gets an indication of whether the image is displayed in the UI
        /// </summary>
        public bool IsDisplayed => NewSize.Width != 0 && NewSize.Height != 0;

        /// <summary>
        /// Gets the new size of the image
        /// </summary>
        public Size NewSize => NewData;

        /// <summary>
        /// Gets the old size of the image
        /// </summary>
        public Size OldSize => OldData;

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageDisplayedChangedEventArgs"/> class
        /// </summary>
        /// <param name="oldSize">The old image size.</param>
        /// <param name="newSize">The new image size.</param>
        public ImageDisplayedChangedEventArgs(Size oldSize, Size newSize)
        {
            // The base class only exposes the generic pair, so both must be set here; IsDisplayed
            // reads the new size, where a zero width or height means the image is not shown.
            OldData = oldSize;
            NewData = newSize;
        }
    }
}
