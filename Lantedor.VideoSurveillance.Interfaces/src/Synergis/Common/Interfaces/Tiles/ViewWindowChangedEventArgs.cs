using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    /// <summary>
    /// Event arguments for a <see cref="LiveTile.ViewWindowChanged"/> event.
    /// </summary>
    public class ViewWindowChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a value indicating whether is caused by user input or not.
        /// </summary>
        /// <value>
        /// true if is caused by user input, false if not.
        /// </value>
        public bool IsCausedByUserInput { get; }

        /// <summary>
        /// Creates a new instance of <see cref="ViewWindowChangedEventArgs"/> with the specified value.
        /// </summary>
        /// <param name="isCausedByUserInput">Whether the change in view window is caused by user input or not.</param>
        public ViewWindowChangedEventArgs(bool isCausedByUserInput)
        {
            // Stored once and never changed afterwards, so handlers can tell a user pan or zoom
            // apart from a change made in code for the whole life of this event.
            IsCausedByUserInput = isCausedByUserInput;
        }
    }
}
