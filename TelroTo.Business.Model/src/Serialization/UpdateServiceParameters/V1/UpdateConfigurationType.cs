/*
 * Update policies from DoNothing (zero, the default) through Notify (three).
 */
namespace TelroTo.Business.Model.Serialization.UpdateServiceParameters.V1
{
    public enum UpdateConfigurationType
    {
        DoNothing,
        Download,
        DownloadAndInstall,
        Notify
    }
}
