// Stand-in for the SDK's Camera entity. Beside the entity's own values it keeps the camera's stream
// configuration that the CameraConfigurationQuery stand-in reports.
using System;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Entities
{
    public class Camera : Entity
    {
        [XmlIgnore] public override EntityType EntityType => EntityType.Camera;
        public Guid Unit { get; set; }
        public int? LogicalId { get; set; }
        public bool IsBlocked { get; set; }
        public bool IsGhostCamera { get; set; }
        public string CameraSubType { get; set; } = "Standard";
        public string CurrentSignalState { get; set; } = "SignalOn";
        public string RecordingState { get; set; } = "Off";
        public bool IsDVRInput { get; set; }
        public bool IsPtz { get; set; }
        public bool IsSequence { get; set; }
        public bool IsOverlaySupported { get; set; }
        public bool IsPrivacyProtected { get; set; }
        public bool SupportsLiveStreaming { get; set; } = true;

        // Stream configuration, as reported by the camera configuration report.
        public string Model { get; set; } = "";
        public string StreamUsage { get; set; } = "";
        public string VideoFormat { get; set; } = "";
        public string Resolution { get; set; } = "";
        public string RecordingMode { get; set; } = "";
        public string NetworkSetting { get; set; } = "";
        public string MulticastAddress { get; set; } = "";
        public string Port { get; set; } = "";
        public string Trickling { get; set; } = "";
        public int BitRate { get; set; }
        public int ImageQuality { get; set; }
        public int KeyFrameInterval { get; set; }
        public int KeyFrameIntervalUnits { get; set; }
        public string FrameRate { get; set; } = "";
        public int RetentionPeriod { get; set; }
    }
}
