/*
 * Holds the full attribute set of one camera as flat properties: flags, integers, Guids, strings,
 * lists and a thumbnail. Dates, coordinates, port, frame rate and the capability, configuration
 * and locking fields are kept as text, so their format is whatever the filling code wrote. Strings
 * default to empty, while the six lists and Thumbnail have no initializer and stay null until
 * assigned, so readers must check them before enumerating.
 */
using System;
using System.Collections.Generic;

namespace APIBridge.Metro.Models
{
    /// <summary>One camera's attributes as read from the SDK, kept for the XML writers of DataLister.</summary>
    public class CameraAttributes
    {
        /// <summary>
        /// Guid and the other Guid-typed fields (LockingUserId, ExternalEntityGuid, RoleGuid,
        /// PtzSerialPortId) are non-nullable, so an unset value reads as Guid.Empty rather than
        /// null.
        /// </summary>
        public Guid Guid { get; set; }
        public Guid LockingUserId { get; set; }
        public bool IsBlocked { get; set; }
        public bool IsInMaintenance { get; set; }
        public bool IsOnline { get; set; }
        public bool IsGhostCamera { get; set; }
        public bool IsDVRInput { get; set; }
        public bool IsEncrypted { get; set; }
        public bool IsOverlaySupported { get; set; }
        public bool IsPrivacyProtected { get; set; }
        public bool IsPtz { get; set; }
        public bool IsSequence { get; set; }
        public bool SupportsLiveStreaming { get; set; }
        public int BitRate { get; set; }
        public int ImageQuality { get; set; }
        public int KeyFrameInterval { get; set; }
        /// <summary>
        /// KeyFrameInterval is a bare count whose unit is carried by KeyFrameIntervalUnits as a
        /// plain int, so the two only make sense read together.
        /// </summary>
        public int KeyFrameIntervalUnits { get; set; }
        public int RetentionPeriod { get; set; }
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public string LogicalId { get; set; } = "";
        public string GeographicalLocation { get; set; } = "";
        /// <summary>
        /// Longitude and Latitude are strings, as are GPS_Location, GPS_x and GPS_y below; nothing
        /// in this class parses them or keeps the two sets consistent.
        /// </summary>
        public string Longitude { get; set; } = "";
        public string Latitude { get; set; } = "";
        public string CreatedOn { get; set; } = "";
        public string ModifiedOn { get; set; } = "";
        public string RunningState { get; set; } = "";
        public string CameraSubType { get; set; } = "";
        public string CurrentSignalState { get; set; } = "";
        public string RecordingState { get; set; } = "";
        public string EncryptionType { get; set; } = "";
        public string TimeZone { get; set; } = "";
        public string LockingApplicationId { get; set; } = "";
        public string HardwareCapabilities { get; set; } = "";
        public string PtzCapabilities { get; set; } = "";
        public string MotionDetectionCapabilities { get; set; } = "";
        public string LastSeenTime { get; set; } = "";
        public string LastLostTime { get; set; } = "";
        public string Manufacturer { get; set; } = "";
        public string Model { get; set; } = "";
        public string StreamUsage { get; set; } = "";
        public string VideoFormat { get; set; } = "";
        public string Resolution { get; set; } = "";
        public string RecordingMode { get; set; } = "";
        public string NetworkSetting { get; set; } = "";
        public string MulticastAddress { get; set; } = "";
        /// <summary>
        /// Port is text here, although UdpPort in the monitor models is an int.
        /// </summary>
        public string Port { get; set; } = "";
        public string Trickling { get; set; } = "";
        public string FrameRate { get; set; } = "";
        public string UnitFirmwareVersion { get; set; } = "";
        public string UnitIpAddress { get; set; } = "";
        public List<string> Streams { get; set; }
        public List<string> Certificates { get; set; }
        public List<string> DigitalZoomPresets { get; set; }
        /// <summary>
        /// SourceArchivers is the only list holding Guids; the others hold strings.
        /// </summary>
        public List<Guid> SourceArchivers { get; set; }
        public List<string> StreamUsages { get; set; }
        public List<string> SupportedEncoderCommands { get; set; }
        public string GPS_Location { get; set; } = "";
        public string GPS_x { get; set; } = "";
        public string GPS_y { get; set; } = "";
        public string LockingUserMultilevelInfo { get; set; } = "";
        public string LockState { get; set; } = "";
        public string MetadataStreams { get; set; } = "";
        public string MotionDetectionConfigurations { get; set; } = "";
        public string PtzIdleCommand { get; set; } = "";
        public string PtzProtocol { get; set; } = "";
        public string RecordingConfiguration { get; set; } = "";
        public string Role { get; set; } = "";
        public string ScheduledVideoAttributes { get; set; } = "";
        public string UseCustomRecordingSettings { get; set; } = "";
        public string VideoSignalRate { get; set; } = "";
        public Guid ExternalEntityGuid { get; set; }
        public Guid RoleGuid { get; set; }
        public bool IsBoostQualityOnEventRecordingEnabled { get; set; }
        public bool IsBoostQualityOnManualRecordingEnabled { get; set; }
        /// <summary>
        /// PtzAddress, the PTZ idle settings and PtzLockDelay are plain ints that default to 0 when
        /// not set, so 0 cannot be told apart from a missing value.
        /// </summary>
        public int PtzAddress { get; set; }
        public int PtzIdleActionNumber { get; set; }
        public int PtzIdleDelay { get; set; }
        public int PtzLockDelay { get; set; }
        public Guid PtzSerialPortId { get; set; }
        /// <summary>
        /// Raw image bytes, null unless assigned; this class fixes no image format.
        /// </summary>
        public byte[] Thumbnail { get; set; }
    }
}
