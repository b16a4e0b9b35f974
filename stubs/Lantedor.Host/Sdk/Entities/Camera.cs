// Stand-in for the SDK's Camera entity. Beside the entity's own values it keeps the camera's stream
// configuration that the CameraConfigurationQuery stand-in reports.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;

namespace Lantedor.Sdk.Entities
{
    public class Camera : Entity, IPartitionSupport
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

        // Further camera values some SDK versions expose.
        public string IPAddress { get; set; } = "";
        public string Vendor { get; set; } = "";
        public State State { get; set; } = State.Running;
        public string Latitude { get; set; } = "";
        public string Longitude { get; set; } = "";
        public bool AudioAutoPlayback { get; set; }
        public int StreamIndex { get; set; }
        public bool MotionDetection { get; set; }
        public int AllowedVideoLoss { get; set; }
        public bool IsPTZ { get; set; }
        public bool IsFishEye { get; set; }
        public double FieldOfView { get; set; }
        public bool VerticalMirroring { get; set; }
        public string EncryptionType { get; set; } = "None";
        public string HardwareCapabilities { get; set; } = "";
        public string LockState { get; set; } = "Unlocked";
        public string MotionDetectionCapabilities { get; set; } = "";
        public string MotionDetectionConfigurations { get; set; } = "";
        public string PtzCapabilities { get; set; } = "";
        public string PtzIdleCommand { get; set; } = "";
        public string PtzProtocol { get; set; } = "";
        public string RecordingConfiguration { get; set; } = "";
        public string ScheduledVideoAttributes { get; set; } = "";
        public string TimeZone { get; set; }
        public bool UseCustomRecordingSettings { get; set; }
        public string VideoSignalRate { get; set; } = "";
        public Guid ExternalEntityGuid { get; set; }
        public Guid LockingUserId { get; set; }
        public Guid LockingApplicationId { get; set; }
        public Guid PtzSerialPortId { get; set; }
        public int PtzAddress { get; set; }
        public int PtzIdleActionNumber { get; set; }
        public int PtzIdleDelay { get; set; }
        public int PtzLockDelay { get; set; }
        public bool IsBoostQualityOnEventRecordingEnabled { get; set; }
        public bool IsBoostQualityOnManualRecordingEnabled { get; set; }
        public List<string> Certificates { get; set; } = new List<string>();
        public List<string> DigitalZoomPresets { get; set; } = new List<string>();
        public List<Guid> SourceArchivers { get; set; } = new List<Guid>();
        public List<string> StreamUsages { get; set; } = new List<string>();
        public List<string> SupportedEncoderCommands { get; set; } = new List<string>();
        public List<Guid> MetadataStreams { get; set; } = new List<Guid>();

        /// <summary>The camera's video streams: the directory's VideoStream entities of this camera.</summary>
        [XmlIgnore] public ReadOnlyCollection<Guid> Streams =>
            new ReadOnlyCollection<Guid>(Owner == null ? new List<Guid>() : Owner.Entities.OfType<VideoStream>().Where(s => s.CameraGuid == Guid).Select(s => s.Guid).ToList());
    }
}
