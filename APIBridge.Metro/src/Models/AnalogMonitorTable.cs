/*
 * Carries one monitor row with its camera and stream details flattened into strings, string arrays
 * and flags. Unlike most models here, no property has a default, so any string or array left unset
 * stays null. Its properties match MonitorDumpEntry one for one, which adds only
 * ConfiguredViaName.
 */
namespace APIBridge.Metro.Models
{
    /// <summary>One analog monitor row of the monitor dump as read from the SDK: the monitor, the camera matched by its name and that camera's first stream.</summary>
    public class AnalogMonitorTable
    {
        /// <summary>
        /// Guid is held as a string, not a System.Guid, as are StreamCameraGUID, StreamResourceGUID
        /// and MonitorCameraGUID below.
        /// </summary>
        public string Guid { get; set; }
        public string MonitorName { get; set; }
        public string Description { get; set; }
        public int UdpPort { get; set; }
        public string MulticastAddress { get; set; }
        public string VideoSignal { get; set; }
        public string CallSign { get; set; }
        public string DisplayLabel { get; set; }
        public string RoleState { get; set; }
        public bool IsOnline { get; set; }
        public string VideoLayout { get; set; }
        public string CameraName { get; set; }
        public string StreamName { get; set; }
        public string IPAddress { get; set; }
        public string CameraModel { get; set; }
        public string CameraVendor { get; set; }
        public string MediaUriRTSP { get; set; }
        public string StreamType { get; set; }
        public string VideoCodec { get; set; }
        public string AudioCodec { get; set; }
        public string ArchiveCodec { get; set; }
        public string Resolution { get; set; }
        public string FrameRate { get; set; }
        public bool MultipleSimultaneousStreams { get; set; }
        public string StreamCameraGUID { get; set; }
        public string StreamResourceGUID { get; set; }
        public string StreamAccessibility { get; set; }
        public string StreamConnection { get; set; }
        /// <summary>
        /// The four connection-type arrays are null until assigned, which is distinct from an empty
        /// array, so code joining or iterating them has to allow for null.
        /// </summary>
        public string[] SupportedConnectionMethods { get; set; }
        public string[] CameraConnectionTypes { get; set; }
        public string[] StreamSupportedConnectionTypes { get; set; }
        public string[] RecordingSupportedConnectionTypes { get; set; }
        public string MonitorCameraGUID { get; set; }
        public bool CameraIsOnline { get; set; }
        public bool IsConfigured { get; set; }
    }
}
