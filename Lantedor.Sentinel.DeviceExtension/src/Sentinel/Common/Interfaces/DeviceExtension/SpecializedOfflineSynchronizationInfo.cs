namespace Lantedor.Sentinel.Common.Interfaces.DeviceExtension
{
    /// <summary>
    /// Base class for additional information used in the offline synchronization process.
    /// </summary>
    public abstract class SpecializedOfflineSynchronizationInfo
    {
    }
}
