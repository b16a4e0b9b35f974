// Stand-in for the host platform's firmware upgrade error codes.
using System;

namespace Lantedor.Platform.Common.Define
{
    public enum UpgradeErrorDetails
    {
        None = 0,
        Success,
        Undefined,
        Unknown,
        AlreadyInstalled,
        ControllerSmcUnsupportedImage,
        DowngradeNotSupported,
        ExtensionError,
        FTPConnectionError,
        FirmwareFileExtractionError,
        FirmwareInstallationError,
        Install,
        InvalidAdmin,
        InvalidPackage,
        NoErrorDetails,
        NotEnoughDiskSpace,
        TransferFiles,
        WebAdminPasswordRequired,
    }
}
