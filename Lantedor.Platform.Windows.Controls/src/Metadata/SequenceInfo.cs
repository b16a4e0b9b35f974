using System;
using Lantedor.Geometry;

namespace Lantedor.Platform.Windows.Controls.Metadata
{
    /// <summary>
    /// One video sequence listed by the <see cref="AuditMetadataView"/>: the camera, its time span and where it stands.
    /// </summary>
    public class SequenceInfo
    {
        public SequenceInfo(string cameraName, DateTime startTime, DateTime endTime, Coordinate cameraLocation)
        {
            CameraName = cameraName;
            StartTime = startTime;
            EndTime = endTime;
            CameraLocation = cameraLocation;
        }

        public string CameraName { get; }

        public DateTime StartTime { get; }

        public DateTime EndTime { get; }

        public Coordinate CameraLocation { get; }
    }
}
