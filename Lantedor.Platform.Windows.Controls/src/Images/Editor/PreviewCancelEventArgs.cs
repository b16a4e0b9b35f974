using System;

namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    /// <summary>
    /// Class used for the PreviewKeyDown and PreviewMouseDown events.
    /// </summary>
    public sealed class PreviewCancelEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the event was handled.
        /// </summary>
        public bool Handled { get; set; }

        #endregion
    }
}
