/*
 * Outcome levels for a diagnostic, with None as the zero default.
 */
namespace TelroTo.Modules.SystemReporting.Business.Models
{
    public enum DiagnosticType
    {
        None = 0,
        Success = 1,
        Error = 2,
        Warning = 3,
        Inconclusive = 4
    }
}
