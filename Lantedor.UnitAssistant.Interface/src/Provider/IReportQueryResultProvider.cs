namespace Lantedor.UnitAssistant.Interface.Provider
{
    using global::Lantedor.Sentinel.Common.Interfaces.ReportQuery;
    using global::Lantedor.Synergis.Common.Enumerations;

    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents a query result provider.
    /// </summary>
    public interface IReportQueryResultProvider
    {
        /// <summary>
        /// Gets the <see cref="ReportQueryType"/> supported by this result provider.
        /// </summary>
        ReportQueryType SupportedReportQueryType { get; }

        /// <summary>
        /// Gets the results from the query.
        /// </summary>
        /// <param name="query">Query to be used to fetch results.</param>
        /// <param name="maximumResultCount">Maximum number of results the query should return.</param>
        /// <param name="ct"></param>
        Task<IReportQueryResults> GetResultsAsync(IReportQuery query, int maximumResultCount, CancellationToken ct);
    }
}
