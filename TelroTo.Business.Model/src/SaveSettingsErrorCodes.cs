/*
 * Errors when saving settings follow None, the zero default value.
 */
namespace TelroTo.Business.Model
{
    public enum SaveSettingsErrorCodes
    {
        None,
        InvalidDownloadFolderPath,
        InvalidSecurityCenterRestPort,
        UnreachableSecurityCenterEndpoint
    }
}
