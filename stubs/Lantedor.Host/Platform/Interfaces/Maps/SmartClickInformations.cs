// Stand-in for the host platform's smart-click data of a camera on a map
// (Lantedor.Platform.Interfaces.Maps.SmartClickInformations): its place, reach, mounting angle and field of view.
namespace Lantedor.Platform.Interfaces.Maps
{
    public class SmartClickInformations
    {
        public SmartClickInformations(double latitude, double longitude, double altitude, double detectionRadius, bool canRotate, double angle, double hFov, bool isFieldOfViewAvailable)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
            DetectionRadius = detectionRadius;
            CanRotate = canRotate;
            Angle = angle;
            HFov = hFov;
            IsFieldOfViewAvailable = isFieldOfViewAvailable;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public double Altitude { get; }

        public double DetectionRadius { get; }

        public bool CanRotate { get; }

        public double Angle { get; }

        public double HFov { get; }

        public bool IsFieldOfViewAvailable { get; }
    }
}
