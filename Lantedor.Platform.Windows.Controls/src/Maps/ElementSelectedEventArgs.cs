using System;

namespace Lantedor.Platform.Windows.Controls.Maps
{
    /// <summary>
    /// Raised when the selected shape of the map overlay changed; <see cref="Id"/> is the id of the
    /// newly selected shape (<see cref="Guid.Empty"/> when none is).
    /// </summary>
    public class ElementSelectedEventArgs : EventArgs
    {
        public Guid Id { get; private set; }

        public ElementSelectedEventArgs(Guid id)
        {
            Id = id;
        }

        /// <summary>The id of the newly selected shape (same as <see cref="Id"/>).</summary>
        public Guid SelectedElementUniqueId => Id;
    }
}
