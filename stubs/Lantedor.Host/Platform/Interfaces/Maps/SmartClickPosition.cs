// Stand-in for the host platform's smart-click position (Lantedor.Platform.Interfaces.Maps.SmartClickPosition): the
// clicked screen point.
namespace Lantedor.Platform.Interfaces.Maps
{
    public class SmartClickPosition
    {
        public SmartClickPosition(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }
    }
}
