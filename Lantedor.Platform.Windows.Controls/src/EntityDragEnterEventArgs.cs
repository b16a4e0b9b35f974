using System.Collections.Generic;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Items dragged over an item when the drag enters the browser; a handler sets <see cref="EntityDragDropEventArgs.Effects"/>.
    /// </summary>
    public sealed class EntityDragEnterEventArgs : EntityDragDropEventArgs
    {
        public EntityDragEnterEventArgs(List<BrowserItem> source, BrowserItem destination, DragDropKeyStates keyStates)
            : base(source, destination, keyStates)
        {
        }
    }
}
