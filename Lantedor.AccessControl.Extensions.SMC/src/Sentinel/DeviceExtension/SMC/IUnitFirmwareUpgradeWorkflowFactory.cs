namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System.IO;

    /// <summary>
    /// Interface for workflow to upgrade a unit's firmware.
    /// </summary>
    interface IUnitFirmwareUpgradeWorkflowFactory
    {
        /// <summary>
        /// Constructs the upgrade workflow
        /// </summary>
        /// <param name="package">The firmware upgrade package stream.</param>
        /// <param name="originalFilename">Original name of the upgrade file, for extension purposes.</param>
        /// <param name="upgradeDownstreamDevices">
        /// If true then the upgrade process will upgrade firmware on downstream OSDP devices
        /// in addition to the upgrade to the SMC unit itself.
        /// </param>
        /// <returns></returns>
        IFirmwareUpgradeWorkflow Create(Stream package, string originalFilename, bool upgradeDownstreamDevices);
    }
}
