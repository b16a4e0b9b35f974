/*
 * Five alert levels, from zero to four; this enum lacks the model enum's Critical member.
 */
namespace TelroTo.Business.Model.Serialization.CompatibilityAlertList.V1
{
    public enum AlertLevel
    {
        None,
        Error,
        Warning,
        Success,
        Information
    }
}
