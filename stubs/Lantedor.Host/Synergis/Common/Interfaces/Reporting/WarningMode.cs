// Stand-in for the host platform's way a report filter's warning is shown (or whether it blocks the report).
namespace Lantedor.Synergis.Common.Interfaces.Reporting
{
    public enum WarningMode
    {
        None,
        Warning,
        Hard,
        Popup,
        WarningIfNotMatched,
        DoNotUseForReport,
    }
}
