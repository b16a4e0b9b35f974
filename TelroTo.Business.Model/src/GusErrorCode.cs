/*
 * Numbers failures by stage and phase: the millions digit gives the stage (1 download, 2 extract,
 * 3 install, 4 license), the hundreds within it give the phase, and the last two digits the
 * specific case, while round values such as 1000000 or 1000200 name the stage or phase itself. For
 * example, InstallerExitCodeMissingDiskSpace is 3000303: stage 3, phase 300, case 3.
 */
namespace TelroTo.Business.Model
{
    /// <summary>
    /// Every member has an explicit value, so reordering or inserting members leaves existing
    /// numbers unchanged; C# accepts a duplicate value without error and it would make two names
    /// equal, so each new code needs an unused number.
    /// </summary>
    public enum GusErrorCode
    {
        // 1,000,000 (d)
        Download = 1000000,
        // 1,000,100 (d)
        PreDownload = 1000100,
        // 1,000,101 (d)
        PreDownloadValidationFailed = 1000101,
        // 1,000,102 (d)
        PreDownloadMissingDiskSpace = 1000102,
        // 1,000,200 (d)
        DownloadOperation = 1000200,
        // 1,000,201 (d)
        DownloadOperationFailed = 1000201,
        // 1,000,202 (d)
        DownloadOperationCancelled = 1000202,
        // 1,000,203 (d)
        DownloadOperationSuspended = 1000203,
        // 1,000,300 (d)
        PostDownload = 1000300,
        // 1,000,301 (d)
        PostDownloadValidationFailed = 1000301,
        // 1,000,302 (d)
        PostDownloadFileSizeValidationFailed = 1000302,

        // 2,000,000 (d)
        Extract = 2000000,
        // 2,000,100 (d)
        PreExtract = 2000100,
        // 2,000,101 (d)
        PreExtractValidationFailed = 2000101,
        // 2,000,102 (d)
        PreExtractMissingDiskSpace = 2000102,
        // 2, 000, 200
        ExtractOperation = 2000200,
        // 2,000,201 (d)
        ExtractOperationFailed = 2000201,
        // 2,000,300 (d)
        PostExtract = 2000300,
        // 2,000,301 (d)
        PostExtractValidationFailed = 2000301,


        // 3,000,000 (d)
        Install = 3000000,
        // 3,000,100 (d)
        PreInstall = 3000100,
        // 3,000,101 (d)
        PreInstallValidationFailed = 3000101,
        // 3,000,102 (d)
        PreInstallPreparationFailed = 3000102,
        // 3,000,103 (d)
        PreInstallMissingDiskSpace = 3000103,
        // 3,000,104 (d)
        PreInstallExtractInstallerMissingDiskSpace = 3000104,
        // 3,000,105 (d)
        PreInstallDiskSpaceValidationFailed = 3000105,
        // 3,000,106 (d)
        PreInstallDotNetValidationFailed = 3000106,
        // 3,000,200 (d)
        InstallOperation = 3000200,
        // 3,000,201 (d)
        InstallOperationFailed = 3000201,
        // 3,000,202 (d)
        InstallOperationExtractInstallerFailed = 3000202,
        // 3,000,300 (d)
        InstallerExitCode = 3000300,
        // 3,000,301 (d)
        InstallerExitCodeTimeout = 3000301,
        // 3,000,302 (d)
        InstallerExitCodeOngoingInstallation = 3000302,
        // 3,000,303 (d)
        InstallerExitCodeMissingDiskSpace = 3000303,
        // 3,000,304 (d)
        InstallerExitCodeFatalError = 3000304,
        // 3,000,305 (d)
        InstallerExitCodeInvalid = 3000305,

        // 3, 000, 400 (d)
        InstallationMachineReboot = 3000400,
        // 3, 000, 401 (d)
        InstallationMachineRebootFailed = 3000401,
        // 3, 000, 402 (d)
        InstallationMachineRebootTimeout = 3000402,
        // 3, 000, 403 (d)
        InstallationMachineRebootAttemptsLimitReached = 3000403,
        // 3,000,500 (d)
        PostInstall = 3000500,
        // 3,000,501 (d)
        PostInstallValidationFailed = 3000501,
        // 3,000,502 (d)
        PostInstallConfigurationValidationFailed = 3000502,
        // 3, 000, 503 (d)
        PostInstallCompletionFailed = 3000503,

        // 4,000,000 (d)
        License = 4000000,
        // 4,000,100 (d)
        LicenseUpgrade = 4000100,
        // 4,000,101 (d)
        LicenseUpgradeFailed = 4000101,
        // 4,000,200 (d)
        LicenseActivation = 4000200,
        // 4,000,201 (d)
        LicenseActivationFailed = 4000201,
        /// <summary>
        /// From here on the members continue the 4,000,2xx series one step at a time, 4000202 up to
        /// 4000230, after LicenseActivationFailed at 4000201; their names cover download,
        /// extraction, installation and licensing cases, so their number alone does not place them
        /// in a stage the way the earlier codes do.
        /// </summary>
        DiskSpaceNotChecked = 4000202,
        /// <summary>
        /// EXTRACTION_FAILED and the other upper-case names are ordinary members; Enum.ToString and
        /// Enum.Parse use these exact spellings.
        /// </summary>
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
        /// <summary>
        /// Some names here resemble earlier codes, such as the disk space and pre-installation
        /// ones, yet carry distinct values, so a check against one range does not match the other.
        /// </summary>
        PreInstallationFailed = 4000222,
        SciExceptionAfterInstallation = 4000223,
        ServerConfigurationFailedValidation = 4000224,
        TimeOutOccurredWhileInstalling = 4000225,
        UnhandledExceptionOccurredWhileInstalling = 4000226,
        CouldNotCompleteInstallationAfterDownload = 4000227,
        Download_AlreadyDownloaded = 4000228,
        Download_DiskSpaceMissing = 4000229,
        /// <summary>
        /// Highest value in the enum; the run from 4000202 has no gaps up to here.
        /// </summary>
        Download_GpackSignatureNotValid = 4000230
    }
}
