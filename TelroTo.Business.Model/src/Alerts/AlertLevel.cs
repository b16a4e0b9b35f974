/*
 * Defines six alert levels, with None as the zero default value.
 */
namespace TelroTo.Business.Model.Alerts
{
    public enum AlertLevel
    {
        None,
        Error,
        Warning,
        Success,
        Information,
        Critical
    }
}
