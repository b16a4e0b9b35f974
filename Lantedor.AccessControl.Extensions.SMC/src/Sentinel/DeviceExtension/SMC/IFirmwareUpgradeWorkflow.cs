namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System.Threading.Tasks;

    using global::Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

    /// <summary>
    ///     Workflow for firmware upgrades.
    /// </summary>
    interface IFirmwareUpgradeWorkflow
    {
        /// <summary>
        ///     Upgrades the firmware to a specified version.
        /// </summary>
        /// <returns>Result of the upgrade.</returns>
        Task<FirmwareUpgradeResult> RunAsync();
    }
}
