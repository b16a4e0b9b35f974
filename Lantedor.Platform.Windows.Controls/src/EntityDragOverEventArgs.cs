using System.Collections.Generic;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Items dragged over an item while the drag moves over the browser; a handler sets <see cref="EntityDragDropEventArgs.Effects"/>.
    /// </summary>
    public sealed class EntityDragOverEventArgs : EntityDragDropEventArgs
    {
        public EntityDragOverEventArgs(List<BrowserItem> source, BrowserItem destination, DragDropKeyStates keyStates)
            : base(source, destination, keyStates)
        {
        }
    }
}
