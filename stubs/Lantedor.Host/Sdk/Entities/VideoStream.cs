// Stand-in for the SDK's VideoStream entity: one stream of a camera (CameraGuid) with its codec values
// and its network paths, which lead to the camera's address.
using System;
using System.Xml.Serialization;
using Lantedor.Sdk.Streaming;

namespace Lantedor.Sdk.Entities
{
    public class VideoStream : Entity
    {
        [XmlIgnore] public override EntityType EntityType => EntityType.VideoStream;
        public Guid CameraGuid { get; set; }
        [XmlIgnore] public Camera Camera => Owner?.Find(CameraGuid) as Camera;
        public string VideoCodecName { get; set; } = "H264";
        public string AudioCodecName { get; set; }
        public string ArchiveCodecName { get; set; } = "H264";
        public string Resolution { get; set; } = "";
        public double FrameRate { get; set; }
        public string SignalType { get; set; } = "Digital";
        public bool SupportsMultipleSimultaneousStreams { get; set; }
        public bool IsPathChangeable { get; set; } = true;
        public StreamConnectionType SupportedConnectionTypes { get; set; } = StreamConnectionType.ViewOnly | StreamConnectionType.RecordingOnly | StreamConnectionType.LanOnly | StreamConnectionType.Unicast;
        public StreamConnectionType PreferredConnectionType { get; set; } = StreamConnectionType.BestAvailable;
        [XmlIgnore] public StreamConnectionType ConnectionType => PreferredConnectionType;

        [XmlIgnore] public StreamPath StreamPathDefault => Path("RTSP");
        [XmlIgnore] public StreamPath StreamPathRecording => Path("Archiver");
        [XmlIgnore] public StreamPath StreamPathLan => Path("RTSP");
        [XmlIgnore] public StreamPath StreamPathWan => Path("RTSP");
        [XmlIgnore] public StreamPath StreamPathMobileLan => null;
        [XmlIgnore] public StreamPath StreamPathMobileWan => null;

        /// <summary>Nothing to refresh: the paths are computed from the camera each time.</summary>
        public void RefreshPath() { }

        private StreamPath Path(string transport) =>
            Camera == null ? null : new StreamPath(Camera.IPAddress, transport, Guid);
    }
}
