// Stand-in for the host platform's result of a report query from one role: a data set.
namespace Lantedor.Sentinel.Common.Interfaces.ReportQuery
{
    public interface IReportQueryResult
    {
        global::System.Data.DataSet Result { get; }
    }
}
