/*
 * Event data carrying a Guid, a WPF element and an IPolygon; each value is set only through the
 * constructor, so handlers can read but not replace them.
 */
using System;
using System.Windows;
using Lantedor.Platform.Interfaces.LicensePlateManagement;

namespace Lantedor.Platform.Windows.Controls.Maps
{
    public class ElementCreatedEventArgs : EventArgs
    {
        public UIElement Element { get; private set; }
        public Guid Id { get; private set; }
        public IPolygon Polygon { get; private set; }

        public ElementCreatedEventArgs(Guid id, UIElement element, IPolygon polygon)
        {
            Id = id;
            Element = element;
            Polygon = polygon;
        }
    }
}
