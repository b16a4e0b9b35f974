namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2
{
    /// <summary>
    /// Codes are hierarchical. The millions digit is the phase: 1 download, 2 extract, 3 install, 4
    /// license. The hundreds step is the stage within the phase, and the last two digits give the
    /// specific cause. For example, 3000303 is install, exit-code stage, cause 3. A value ending in
    /// 00 is the generic code for its stage, and a value ending in 000000 is the generic code for
    /// its phase. Keep to this scheme when adding codes.
    /// </summary>
    public enum GusErrorCode
    {
        /// <summary>
        /// File download failed.
        /// </summary>
        Download = 1000000,

        /// <summary>
        /// Error was encountered while checking if the download step can be performed.
        /// </summary>
        PreDownload = 1000100,

        /// <summary>
        /// Specific pre-download causes take 1000101 upward within the 1000100 stage.
        /// </summary>
        PreDownloadValidationFailed = 1000101,
        PreDownloadMissingDiskSpace = 1000102,

        /// <summary>
        /// Error was encountered while downloading the file.
        /// </summary>
        DownloadOperation = 1000200,

        /// <summary>
        /// Cancelled and Suspended are separate causes from Failed, so a caller can tell a stopped
        /// download from a broken one.
        /// </summary>
        DownloadOperationFailed = 1000201,
        DownloadOperationCancelled = 1000202,
        DownloadOperationSuspended = 1000203,

        /// <summary>
        /// Error was encountered while verifying if the downloade operation has succeeded.
        /// </summary>
        PostDownload = 1000300,

        /// <summary>
        /// A file-size mismatch has its own code, separate from general post-download validation.
        /// </summary>
        PostDownloadValidationFailed = 1000301,
        PostDownloadFileSizeValidationFailed = 1000302,

        /// <summary>
        /// File extraction failed.
        /// </summary>
        Extract = 2000000,

        /// <summary>
        ///  Error was encountered while checking if the extraction step can be performed.
        /// </summary>
        PreExtract = 2000100,

        /// <summary>
        /// Same layout as the download stage, shifted into the 2000000 phase.
        /// </summary>
        PreExtractValidationFailed = 2000101,
        PreExtractMissingDiskSpace = 2000102,

        /// <summary>
        /// Error was encountered while extracting the file.
        /// </summary>
        ExtractOperation = 2000200,

        ExtractOperationFailed = 2000201,

        /// <summary>
        /// Error was encountered while verifying if the extraction operation has succeeded.
        /// </summary>
        PostExtract = 2000300,

        PostExtractValidationFailed = 2000301,

        /// <summary>
        /// Installation failed.
        /// </summary>
        Install = 3000000,

        /// <summary>
        /// Error was encountered while checking if the installation step can be performed.
        /// Prepare: Check if the updater has been initialized (MasterGpack is valid)
        ///          Validate that updater agent is operational.
        ///          Validate input value/ parameters (tim out, reboot mode)
        ///
        /// </summary>
        PreInstall = 3000100,

        /// <summary>
        /// Disk-space and .NET checks take 3000103 to 3000106 within the same pre-install stage.
        /// </summary>
        PreInstallValidationFailed = 3000101,
        PreInstallPreparationFailed = 3000102,

        PreInstallMissingDiskSpace = 3000103,
        PreInstallExtractInstallerMissingDiskSpace = 3000104,
        PreInstallDiskSpaceValidationFailed = 3000105,
        PreInstallDotNetValidationFailed = 3000106,

        /// <summary>
        /// Error was encountered while installing the update.
        /// </summary>
        InstallOperation = 3000200,

        /// <summary>
        /// The installer's own extraction failing is an install-phase error (3000202), not an
        /// extract-phase one.
        /// </summary>
        InstallOperationFailed = 3000201,
        InstallOperationExtractInstallerFailed = 3000202,

        /// <summary>
        /// Error was encountered while verifying if the installer has returned a valid exit code.
        /// </summary>
        InstallerExitCode = 3000300,

        /// <summary>
        /// Exit-code causes fall in the 3000300 stage; an unrecognized exit code goes to Invalid,
        /// 3000305.
        /// </summary>
        InstallerExitCodeTimeout = 3000301,
        InstallerExitCodeOngoingInstallation = 3000302,
        InstallerExitCodeMissingDiskSpace = 3000303,
        InstallerExitCodeFatalError = 3000304,
        InstallerExitCodeInvalid = 3000305,

        /// <summary>
        /// InstallerExitCode error was not sufficient to conclude to an update failure since this one
        /// may be offuscated if another action of the installation process went wrong.
        /// Example: reboot after killing.
        /// </summary>
        InstallationMachineReboot = 3000400,

        /// <summary>
        /// Reboot failures have their own 3000400 stage, distinct from the exit-code stage.
        /// </summary>
        InstallationMachineRebootFailed = 3000401,
        InstallationMachineRebootTimeout = 3000402,
        InstallationMachineRebootAttemptsLimitReached = 3000403,

        /// <summary>
        /// Error was encountered while verifying if the installation operation has succeeded.
        /// </summary>
        PostInstall = 3000500,

        PostInstallValidationFailed = 3000501,
        PostInstallConfigurationValidationFailed = 3000502,
        PostInstallCompletionFailed = 3000503,

        /// <summary>
        /// License codes follow the same layout: upgrade at 4000100 and activation at 4000200, each
        /// with a Failed code ending in 01.
        /// </summary>
        License = 4000000,
        LicenseUpgrade = 4000100,
        LicenseUpgradeFailed = 4000101,
        LicenseActivation = 4000200,
        LicenseActivationFailed = 4000201,
    }
}
