/*
 * Pairs a WPF element with an IPolygon; both are set once by the constructor, and their setters
 * are private.
 */
using Lantedor.Platform.Interfaces.LicensePlateManagement;
using System.Windows;

namespace Lantedor.Platform.Windows.Controls.Maps
{
    public class CartesianShape
    {
        public IPolygon Polygon { get; private set; }
        public UIElement Shape { get; private set; }

        public CartesianShape(UIElement shape, IPolygon polygon)
        {
            Shape = shape;
            Polygon = polygon;
        }
    }
}
