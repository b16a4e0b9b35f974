// Stand-in for the host platform's field of view of a map item, as a smart click weighs it (Lantedor.Platform.Interfaces.Maps.SmartClickInformations).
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

        /// <summary>How far from the item a click still reaches it.</summary>
        public double DetectionRadius { get; }

        /// <summary>Whether the item can turn toward the click (a PTZ camera).</summary>
        public bool CanRotate { get; }

        /// <summary>The direction the field of view points to, in degrees.</summary>
        public double Angle { get; }

        /// <summary>The horizontal opening of the field of view, in degrees.</summary>
        public double HFov { get; }

        public bool IsFieldOfViewAvailable { get; }
    }
}
