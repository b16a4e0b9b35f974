using System;
using System.Windows;
using Lantedor.Platform.Interfaces.LicensePlateManagement;

namespace Lantedor.Platform.Windows.Controls.Maps
{
    /// <summary>
    /// Raised when a shape drawn on the map was removed: <see cref="Element"/> is the shape on the
    /// surface and <see cref="Polygon"/> the region it stood for.
    /// </summary>
    public class ElementRemovedEventArgs : EventArgs
    {
        public UIElement Element { get; private set; }
        public Guid Id { get; private set; }
        public IPolygon Polygon { get; private set; }

        public ElementRemovedEventArgs(Guid id, UIElement element, IPolygon polygon)
        {
            Id = id;
            Element = element;
            Polygon = polygon;
        }
    }
}
