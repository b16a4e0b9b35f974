// Stand-in for the host platform's Lantedor.Synergis.Reporting.IStatisticsReportResult (a statistics result with its footer of totals).
using System.ComponentModel;
using System.Data;

namespace Lantedor.Synergis.Reporting
{
    public interface IStatisticsReportResult
    {
        DataTable FooterData { get; }

        ICollectionView FooterDataView { get; }
    }
}
