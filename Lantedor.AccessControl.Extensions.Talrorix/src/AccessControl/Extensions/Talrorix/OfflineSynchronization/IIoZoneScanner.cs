using Lantedor.Sentinel.DeviceExtension.SMC.Documents;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// Reads the change of the unit's I/O zones to send.
    /// </summary>
    public interface IIoZoneScanner
    {
        IoZonePatch GetIoZonesToSync();
    }
}
