namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    ///     Provides the ability to reload the hardware model stored in the plugin framework
    /// </summary>
    interface IHwModelReloadControl
    {
        /// <summary>
        ///     Reloads the hardware model (SBSData) for the handled unit
        /// </summary>
        void ReloadHardwareModel();
    }
}
