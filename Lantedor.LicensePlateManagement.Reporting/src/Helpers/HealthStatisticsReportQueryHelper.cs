using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Platform.Windows.Controls.Filters;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.DataSet.ReportQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Synergis.Reporting.AutoVu.Helpers
{
    /// <summary>
    /// Runs the health statistics query (the availability of each unit over a time range) for the units of a report's
    /// filter, and gathers the answers of all roles in one data set.
    /// </summary>
    public class HealthStatisticsReportQueryHelper
    {
        private static readonly TimeSpan s_timeout = TimeSpan.FromMinutes(5);

        private readonly IDatastoreProxy m_proxy;

        public HealthStatisticsReportQueryHelper(IDatastoreProxy proxy)
        {
            m_proxy = proxy ?? throw new ArgumentNullException(nameof(proxy));
        }

        /// <summary>
        /// The health statistics of the chosen units over the time range. Each chosen entity is sent with the unit type,
        /// so the server expands areas and groups to their units of that type; excluded entities are left out.
        /// Null when no role answered.
        /// </summary>
        public async Task<HealthStatisticDataSet> ExecuteReportQueryWithUnitTypeExpansion(EntityCriteria unitCriteria, DateTimeCriteria timeCriteria, EntityType unitType)
        {
            if (unitCriteria == null)
            {
                throw new ArgumentNullException(nameof(unitCriteria));
            }

            var query = new HealthStatisticsReportQuery();
            foreach (var unit in unitCriteria.IncludedEntities ?? new System.Collections.Generic.List<Guid>())
            {
                if (unitCriteria.ExcludedEntities?.Contains(unit) != true)
                {
                    query.QueryEntities[unit] = new ReportQueryBase.ReportQueryData(unit, unitType);
                }
            }
            if (timeCriteria != null)
            {
                query.TimeRange = DateTimeCriteria.FlattenDate(m_proxy, timeCriteria);
            }

            var results = await m_proxy.ReportManager.QueryAsync(query, s_timeout, CancellationToken.None).ConfigureAwait(false);
            if (results?.Results == null || results.Results.Count == 0)
            {
                return null;
            }

            var dataSet = new HealthStatisticDataSet();
            foreach (var result in results.Results)
            {
                if (result?.Result != null)
                {
                    dataSet.Merge(result.Result);
                }
            }
            return dataSet;
        }
    }
}
