// Stand-in for the host platform's Lantedor.Synergis.Reporting.IStatisticsReport (a report of counts, shown with a footer of totals).
namespace Lantedor.Synergis.Reporting
{
    public interface IStatisticsReport
    {
    }
}
