using System.Xml.Serialization;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Protocol
{
    /// <summary>Whether the unit is still applying a synchronisation session.</summary>
    [XmlRoot("SyncStatus")]
    public class SyncStatusResponse
    {
        public bool InProgress { get; set; }
    }
}
