// Stand-in for the host platform's Lantedor.Platform.Interfaces.Reporting.IReportSupportsPartialPrint (a report that can print only the rows shown).
namespace Lantedor.Platform.Interfaces.Reporting
{
    public interface IReportSupportsPartialPrint
    {
    }
}
