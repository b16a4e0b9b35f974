using System.Linq;

namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V1
{
    /// <summary>
    /// Uses the same numbers as the installation request GusErrorCode: stage in the millions, step
    /// in the hundreds, detail in the last two digits.
    /// </summary>
    public enum GusErrorCode
    {
        #region Download

        /// <summary>
        /// Represents an error code for download.
        /// </summary>
        Download = 1000000,

        /// <summary>
        /// Represents an error code for pre-download.
        /// </summary>
        PreDownload = 1000100,

        /// <summary>
        /// Represents an error code for pre-download validation failed.
        /// </summary>
        PreDownloadValidationFailed = 1000101,

        /// <summary>
        /// Represents an error code for pre-download missing disk space.
        /// </summary>
        PreDownloadMissingDiskSpace = 1000102,

        /// <summary>
        /// Represents an error code for download operation.
        /// </summary>
        DownloadOperation = 1000200,

        /// <summary>
        /// Represents an error code for download operation failed.
        /// </summary>
        DownloadOperationFailed = 1000201,

        /// <summary>
        /// Represents an error code for download operation cancelled.
        /// </summary>
        DownloadOperationCancelled = 1000202,

        /// <summary>
        /// Represents an error code for download operation suspended.
        /// </summary>
        DownloadOperationSuspended = 1000203,

        /// <summary>
        /// Represents an error code for post-download.
        /// </summary>
        PostDownload = 1000300,

        /// <summary>
        /// Represents an error code for post-download validation failed.
        /// </summary>
        PostDownloadValidationFailed = 1000301,

        /// <summary>
        /// Represents an error code for file size validation failed.
        /// </summary>
        PostDownloadFileSizeValidationFailed = 1000302,

        #endregion

        #region Extract

        /// <summary>
        /// Represents an error code for extract.
        /// </summary>
        Extract = 2000000,

        /// <summary>
        /// Represents an error code for pre-extract.
        /// </summary>
        PreExtract = 2000100,

        /// <summary>
        /// Represents an error code for pre-extract validation failed.
        /// </summary>
        PreExtractValidationFailed = 2000101,

        /// <summary>
        /// Represents an error code for pre-extract missing disk space.
        /// </summary>
        PreExtractMissingDiskSpace = 2000102,

        /// <summary>
        /// Represents an error code for extract operation.
        /// </summary>
        ExtractOperation = 2000200,

        /// <summary>
        /// Represents an error code for extract operation failed.
        /// </summary>
        ExtractOperationFailed = 2000201,

        /// <summary>
        /// Represents an error code for post-extract.
        /// </summary>
        PostExtract = 2000300,

        /// <summary>
        /// Represents an error code for post-extract validation failed.
        /// </summary>
        PostExtractValidationFailed = 2000301,

        #endregion

        #region Install
        /// <summary>
        /// Represents an error code for install.
        /// </summary>
        Install = 3000000,

        /// <summary>
        /// Represents an error code for pre-install.
        /// </summary>
        PreInstall = 3000100,

        /// <summary>
        /// Represents an error code for post-install validation failed.
        /// </summary>
        PreInstallValidationFailed = 3000101,

        /// <summary>
        /// Represents an error code for pre-install preparation failed.
        /// </summary>
        PreInstallPreparationFailed = 3000102,

        /// <summary>
        /// Represents an error code for pre-install missing disk space.
        /// </summary>
        PreInstallMissingDiskSpace = 3000103,

        /// <summary>
        /// Represents an error code for pre-install missing disk space for SC extract installer.
        /// </summary>
        PreInstallExtractInstallerMissingDiskSpace = 3000104,

        /// <summary>
        /// Represents an error code for pre-install missing disk space.
        /// </summary>
        PreInstallDiskSpaceValidationFailed = 3000105,

        /// <summary>
        /// Represents an error code for pre-install dot net validation failed.
        /// </summary>
        PreInstallDotNetValidationFailed = 3000106,

        /// <summary>
        /// Represents an error code for install operation.
        /// </summary>
        InstallOperation = 3000200,

        /// <summary>
        /// Represents an error code for install operation failed.
        /// </summary>
        InstallOperationFailed = 3000201,

        /// <summary>
        /// Represents an error code for install operation failed from the SC install.
        /// </summary>
        InstallOperationExtractInstallerFailed = 3000202,

        /// <summary>
        /// Represents an error code for installer exit codes.
        /// </summary>
        InstallerExitCode = 3000300,

        /// <summary>
        /// Represents an error code for installer exit codes timeout.
        /// </summary>
        InstallerExitCodeTimeout = 3000301,

        /// <summary>
        /// Represents an error code for installer exit codes ongoing installation.
        /// </summary>
        InstallerExitCodeOngoingInstallation = 3000302,

        /// <summary>
        /// Represents an error code for installer exit codes missing disk space.
        /// </summary>
        InstallerExitCodeMissingDiskSpace = 3000303,

        /// <summary>
        /// Represents an error code for installer exit codes fatal error.
        /// </summary>
        InstallerExitCodeFatalError = 3000304,

        /// <summary>
        /// Represents an error code for installer exit codes invalid exit code.
        /// </summary>
        InstallerExitCodeInvalid = 3000305,

        /// <summary>
        /// Represents an error code for installation machine reboot.
        /// </summary>
        InstallationMachineReboot = 3000400,

        /// <summary>
        /// Represents an error code for failed installation machine reboot.
        /// </summary>
        InstallationMachineRebootFailed = 3000401,

        /// <summary>
        /// Represents an error code for installation machine reboot timeout.
        /// </summary>
        InstallationMachineRebootTimeout = 3000402,

        /// <summary>
        /// Represents an error code for installation machine reboot attempts limit reached.
        /// </summary>
        InstallationMachineRebootAttemptsLimitReached = 3000403,

        /// <summary>
        /// Represents an error code for post-install.
        /// </summary>
        PostInstall = 3000500,

        /// <summary>
        /// Represents an error code for post-install validation failed.
        /// </summary>
        PostInstallValidationFailed = 3000501,

        /// <summary>
        /// Represents an error code for post-install configuration validation failed.
        /// </summary>
        PostInstallConfigurationValidationFailed = 3000502,

        /// <summary>
        /// Represents an error code for post-install completion failed.
        /// </summary>
        PostInstallCompletionFailed = 3000503,

        #endregion

        #region License

        /// <summary>
        /// Represents an error code for license.
        /// </summary>
        License = 4000000,

        /// <summary>
        /// Represents an error code for successful license upgrade.
        /// </summary>
        LicenseUpgrade = 4000100,

        /// <summary>
        /// Represents an error code for failed license upgrade.
        /// </summary>
        LicenseUpgradeFailed = 4000101,

        /// <summary>
        /// Represents an error code for successful license upgrade.
        /// </summary>
        LicenseActivation = 4000200,

        /// <summary>
        /// Represents an error code for failed license upgrade.
        /// </summary>
        LicenseActivationFailed = 4000201,

        #endregion
    }
}
