// Stand-in for the host platform's absolute PTZ position (Lantedor.Platform.Interfaces.Maps.PtzValues).
namespace Lantedor.Platform.Interfaces.Maps
{
    public class PtzValues
    {
        public PtzValues(double pan, double tilt, double zoom)
        {
            Pan = pan;
            Tilt = tilt;
            Zoom = zoom;
        }

        public double Pan { get; }

        public double Tilt { get; }

        public double Zoom { get; }
    }
}
