using System;
using System.Collections.Generic;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Base class for event args of drag&amp;drop actions round role in module manager controls.
    /// </summary>
    public abstract class EntityDragDropEventArgs : EventArgs
    {
        protected EntityDragDropEventArgs(List<BrowserItem> source, BrowserItem destination, DragDropKeyStates keyStates)
        {
            // With no underlying drag event, GetPosition returns a default point.
            UnderlyingEvent = null;
            SourceItems = source;
            Destination = destination;
            KeyStates = keyStates;
        }

        protected EntityDragDropEventArgs(Lantedor.Windows.Controls.DragDropManager.ProcessDragEventArgs<BrowserItem> e)
        {
            // The source event is kept so GetPosition can ask it for the mouse position relative
            // to any element.
            UnderlyingEvent = e;
            // The list is shared with the drag event, not copied, so changes through SourceItems
            // reach that event's DataItems.
            SourceItems = e.DataItems;
            Destination = e.Destination;
            KeyStates = e.KeyStates;
        }

        protected internal Lantedor.Windows.Controls.DragDropManager.ProcessDragEventArgs<BrowserItem> UnderlyingEvent { get; private set; }

        /// <summary>
        /// The list of data items in the Source.
        /// </summary>
        public List<BrowserItem> SourceItems { get; private set; }

        /// <summary>
        /// The destination item.
        /// </summary>
        public BrowserItem Destination { get; private set; }

        /// <summary>
        /// Allowed drag and drop effects.
        /// </summary>
        public DragDropEffects Effects { get; set; }

        /// <summary>
        /// The vector of type DragDropKeyStates used to store the modifier keys in the DragEventArgs passed to the DragDropHelper.DragDropCompleted event.
        /// </summary>
        public DragDropKeyStates KeyStates { get; private set; }

        /// <summary>
        /// Relative mouse position.
        /// </summary>
        /// <param name="relativeTo">The IInputElement whose point space to use as the basis of the returned point value.</param>
        /// <returns>The mouse position.</returns>
        public Point GetPosition(IInputElement relativeTo)
        {
            // A default Point, the origin, is returned when these args were built from lists
            // rather than a drag event.
            return UnderlyingEvent?.GetPosition(relativeTo) ?? new Point();
        }
    }
}
