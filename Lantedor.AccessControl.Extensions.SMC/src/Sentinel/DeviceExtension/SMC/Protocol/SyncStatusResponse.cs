using System.Xml.Serialization;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Whether the unit is still applying a synchronisation session.</summary>
    [XmlRoot("SyncStatus")]
    public class SyncStatusResponse
    {
        public bool InProgress { get; set; }

        /// <summary>The session was applied without error.</summary>
        public bool Success { get; set; }

        /// <summary>What went wrong, as the unit words it (empty when nothing).</summary>
        public string Errors { get; set; } = string.Empty;
    }
}
