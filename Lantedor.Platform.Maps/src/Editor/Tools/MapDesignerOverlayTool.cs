using System;
using System.Windows.Controls;

namespace Lantedor.Platform.Maps.Editor.Tools
{
    /// <summary>
    /// A tool shown over the canvas of the map editor designer while it is the designer's canvas
    /// overlay: it is told when it is put on the canvas and when it is taken off.
    /// </summary>
    public class MapDesignerOverlayTool : ContentControl
    {
        /// <summary>
        /// Raised when the overlay has been put on the canvas.
        /// </summary>
        public event EventHandler Opened;

        /// <summary>
        /// Raised when the overlay has been taken off the canvas.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Gets whether the overlay is on the canvas.
        /// </summary>
        public bool IsOpen { get; private set; }

        /// <summary>
        /// Called when the overlay is put on the canvas.
        /// </summary>
        public virtual void OnOpened()
        {
            IsOpen = true;
            Opened?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when the overlay is taken off the canvas.
        /// </summary>
        public virtual void OnClosed()
        {
            IsOpen = false;
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}
