namespace TelroTo.Business.Model.Serialization.InstallationRequests.V1
{
    /// <summary>
    /// Codes form a hierarchy: the millions digit is the stage, the hundreds digit the step, and
    /// the last two digits the detail.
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
        DiskSpaceNotChecked = 4000202,
        EXTRACTION_FAILED = 4000203,
        Exit1603InstallerError = 4000204,
        FailedToDetectDotNetFrameworkVersion = 4000205,
        FailedToExtractItem = 4000206,
        GPK_ECODE_INTERNAL_ERROR = 4000207,
        GPK_ECODE_INVALID_SIGNATURE = 4000208,
        GUS_LICENSING_CANNOT_PUSH_VALID_LICENSE_TO_SC = 4000209,
        GUS_LICENSING_CANT_RECEIVE_LICENSE_INFO = 4000210,
        GpackHashValueIsMissing = 4000211,
        InstallationAlreadyRunning = 4000212,
        InstallationError = 4000213,
        InstallationPreparationFailed = 4000214,
        InstallationUnexpectedError = 4000215,
        InstallationValidationFailed = 4000216,
        ItemResourceExtractFailed = 4000217,
        MachineRebootLimit = 4000218,
        MissingDiskSpaceToInstallItem = 4000219,
        OutOfSpaceToExtractItem = 4000220,
        OutOfSpaceToInstallItem = 4000221,
        PreInstallationFailed = 4000222,
        SciExceptionAfterInstallation = 4000223,
        ServerConfigurationFailedValidation = 4000224,
        TimeOutOccurredWhileInstalling = 4000225,
        UnhandledExceptionOccurredWhileInstalling = 4000226,
        CouldNotCompleteInstallationAfterDownload = 4000227,
        Download_AlreadyDownloaded = 4000228,
        Download_DiskSpaceMissing = 4000229,
        Download_GpackSignatureNotValid = 4000230

        #endregion
    }
}
