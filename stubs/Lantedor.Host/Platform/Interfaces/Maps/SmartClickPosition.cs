// Stand-in for the host platform's point of the map a user smart-clicked, in screen pixels (Lantedor.Platform.Interfaces.Maps.SmartClickPosition).
using System.Windows;

namespace Lantedor.Platform.Interfaces.Maps
{
    public class SmartClickPosition
    {
        public SmartClickPosition(double x, double y)
            : this(x, y, Size.Empty)
        {
        }

        /// <summary>A click that drew a rectangle of that size (a zoom request) rather than a point.</summary>
        public SmartClickPosition(double x, double y, Size size)
        {
            X = x;
            Y = y;
            Size = size;
        }

        public double X { get; }

        public double Y { get; }

        public Size Size { get; }
    }
}
