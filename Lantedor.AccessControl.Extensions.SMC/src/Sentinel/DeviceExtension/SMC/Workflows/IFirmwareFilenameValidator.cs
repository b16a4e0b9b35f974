namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    using Lantedor.Platform.Common.Define;
    using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

    /// <summary>
    ///     Validates firmware upgrade file names.
    /// </summary>
    interface IFirmwareFilenameValidator
    {
        /// <summary>
        ///     Determines whether a specified firmware upgrade file name is valid for a given SMC.
        /// </summary>
        /// <param name="descriptor">SMC descriptor.</param>
        /// <param name="upgradeFileName">Upgrade file name (without path).</param>
        /// <param name="failureDetails">Out value for failure details, null when valid.</param>
        /// <returns>True, if filename is valid.</returns>
        bool IsValid(SMCDescriptor descriptor, string upgradeFileName, out UpgradeErrorDetails failureDetails);
    }
}
