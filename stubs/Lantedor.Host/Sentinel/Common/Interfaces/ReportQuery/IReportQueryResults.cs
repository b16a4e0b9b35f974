// Stand-in for the host platform's results of a report query.
namespace Lantedor.Sentinel.Common.Interfaces.ReportQuery
{
    public interface IReportQueryResults
    {
        /// <summary>The result of each role that answered.</summary>
        System.Collections.Generic.IList<IReportQueryResult> Results { get; }
    }
}
