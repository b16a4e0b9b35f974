using System.Collections.Generic;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Items dragged on an item when they are dropped; a handler sets <see cref="EntityDragDropEventArgs.Effects"/>.
    /// </summary>
    public sealed class EntityDroppedEventArgs : EntityDragDropEventArgs
    {
        public EntityDroppedEventArgs(List<BrowserItem> source, BrowserItem destination, DragDropKeyStates keyStates)
            : base(source, destination, keyStates)
        {
        }
    }
}
