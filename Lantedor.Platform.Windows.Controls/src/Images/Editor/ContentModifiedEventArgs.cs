using System;
using System.Windows.Media.Imaging;

namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    /// <summary>
    /// Class used for the ContentModified event.
    /// </summary>
    public sealed class ContentModifiedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets if adding the new content should add an undo action.
        /// </summary>
        public bool AddUndo { get; private set; }

        /// <summary>
        /// Gets the content modified.
        /// </summary>
        public BitmapSource NewContent { get; private set; }

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentModifiedEventArgs"/> class.
        /// </summary>
        /// <param name="newContent">The new content.</param>
        public ContentModifiedEventArgs(BitmapSource newContent) : this(newContent, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentModifiedEventArgs"/> class.
        /// </summary>
        /// <param name="newContent">The new content.</param>
        /// <param name="addUndo">Flag to indicate if adding the new content should create an undo action.</param>
        public ContentModifiedEventArgs(BitmapSource newContent, bool addUndo)
        {
            // A null content is stored as given; handlers must check it before use.
            NewContent = newContent;
            // The single-argument constructor passes true, so an undo action is created unless a
            // caller explicitly opts out, for instance for intermediate previews.
            AddUndo = addUndo;
        }

        #endregion
    }
}
