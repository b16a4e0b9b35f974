namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

    /// <summary>
    ///     Factory for creating interface module descriptors.
    /// </summary>
    interface ISMCInterfaceDescriptorFactory
    {
        /// <summary>
        ///     Gets the discovered interface module descriptors.
        /// </summary>
        SMCInterfaceModuleDescriptor[] GetDescriptors(SMCInterface[] ifaces);
    }
}
