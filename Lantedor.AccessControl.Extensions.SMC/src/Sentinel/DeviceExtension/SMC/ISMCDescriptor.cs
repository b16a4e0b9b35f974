namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// Marks the descriptor of an SMC unit (as opposed to the descriptors of the devices under it).
    /// </summary>
    public interface ISMCDescriptor
    {
    }
}
