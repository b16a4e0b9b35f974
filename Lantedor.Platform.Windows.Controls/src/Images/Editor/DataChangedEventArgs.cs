using System;

namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    /// <summary>
    /// Base class for events that returns data.
    /// </summary>
    /// <typeparam name="T">Data type.</typeparam>
    public abstract class DataChangedEventArgs<T> : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets or sets the latest data.
        /// </summary>
        protected T NewData { get; set; }

        /// <summary>
        /// Gets or sets the old data.
        /// </summary>
        protected T OldData { get; set; }

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataChangedEventArgs{T}"/> class.
        /// </summary>
        protected DataChangedEventArgs()
        {
        }
        #endregion
    }
}
