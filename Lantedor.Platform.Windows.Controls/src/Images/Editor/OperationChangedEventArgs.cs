using System;

namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    /// <summary>
    /// Class used for the OperationChanged event.
    /// </summary>
    public sealed class OperationChangedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets if the image editor is idle.
        /// </summary>
        public bool IsIdle { get; private set; }

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OperationChangedEventArgs"/> class.
        /// </summary>
        /// <param name="isIdle">Flag to indicate if the image editor is idle.</param>
        public OperationChangedEventArgs(bool isIdle)
        {
            // False means an operation is running; handlers can use the flag to disable controls
            // until a later event reports true.
            IsIdle = isIdle;
        }

        #endregion
    }
}
