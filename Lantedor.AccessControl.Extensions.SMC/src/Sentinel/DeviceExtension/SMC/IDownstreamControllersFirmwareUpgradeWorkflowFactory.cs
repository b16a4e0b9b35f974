namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    /// <summary>
    /// Knows how to create a firmware upgrade workflow for downstream devices
    /// </summary>
    interface IDownstreamControllersFirmwareUpgradeWorkflowFactory
    {
        /// <summary>
        /// Creates a firmware upgrade workflow for downstream devices
        /// </summary>
        /// <returns><see cref="IFirmwareUpgradeWorkflow" />.</returns>
        IFirmwareUpgradeWorkflow Create();
    }
}
