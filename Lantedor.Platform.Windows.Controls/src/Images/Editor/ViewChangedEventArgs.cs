using System;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    /// <summary>
    /// Class used for the ViewChanged event.
    /// </summary>
    public class ViewChangedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the view must be refreshed.
        /// </summary>
        public bool ForceRefresh { get; set; }

        /// <summary>
        /// Gets or sets the new zoom values.
        /// </summary>
        public double NewZoom { get; set; }

        /// <summary>
        /// Gets or sets the old zoom value.
        /// </summary>
        public double OldZoom { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the scroll changed.
        /// </summary>
        public bool ScrollChanged { get; set; }

        /// <summary>
        /// Gets or sets the scrolling change value.
        /// </summary>
        public Point ScrollChange { get; set; }

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Creates a new instance of the <see cref="ViewChangedEventArgs"/> class.
        /// </summary>
        /// <param name="oldZoom">The old zoom value.</param>
        /// <param name="newZoom">The new zoom value.</param>
        /// <param name="forceRefresh">True if the view must be refreshed.</param>
        public ViewChangedEventArgs(double oldZoom, double newZoom, bool forceRefresh)
        {
            // ScrollChanged and ScrollChange are not set here; they keep false and a zero point
            // until the caller assigns them after construction, so a zoom-only change reads as no
            // scroll.
            OldZoom = oldZoom;
            NewZoom = newZoom;
            // ForceRefresh asks for a refresh even when OldZoom equals NewZoom, for example when
            // the content changed but the zoom did not.
            ForceRefresh = forceRefresh;
        }
        #endregion
    }
}
