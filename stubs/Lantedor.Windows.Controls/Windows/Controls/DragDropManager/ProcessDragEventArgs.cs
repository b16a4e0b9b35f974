// Stand-in for Lantedor.Windows.Controls.DragDropManager.ProcessDragEventArgs<T> (host toolkit's drag-and-drop event data, assembly Lantedor.Windows.Controls).
using System.Collections.Generic;
using System.Windows;

namespace Lantedor.Windows.Controls.DragDropManager
{
    public class ProcessDragEventArgs<T>
    {
        private readonly DragEventArgs m_dragEventArgs;

        public ProcessDragEventArgs(DragEventArgs dragEventArgs, List<T> dataItems, T destination)
        {
            m_dragEventArgs = dragEventArgs;
            DataItems = dataItems;
            Destination = destination;
        }

        /// <summary>The dragged items.</summary>
        public List<T> DataItems { get; }

        /// <summary>The item the items are dragged over or dropped on.</summary>
        public T Destination { get; }

        /// <summary>The modifier keys and mouse buttons of the underlying drag event.</summary>
        public DragDropKeyStates KeyStates => m_dragEventArgs?.KeyStates ?? DragDropKeyStates.None;

        /// <summary>The mouse position of the underlying drag event relative to <paramref name="relativeTo"/>.</summary>
        public Point GetPosition(IInputElement relativeTo)
        {
            return m_dragEventArgs?.GetPosition(relativeTo) ?? new Point();
        }
    }
}
