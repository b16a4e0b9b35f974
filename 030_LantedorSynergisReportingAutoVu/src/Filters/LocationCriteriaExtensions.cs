using System;
using System.Collections.Generic;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
using Lantedor.Platform.Maps.Filters;

namespace Lantedor.Synergis.Reporting.AutoVu.Filters
{
    /// <summary>
    /// Turns a <see cref="LocationCriteria"/> into the read filter of a report query.
    /// </summary>
    public static class LocationCriteriaExtensions
    {
        /// <summary>
        /// Appends the region filter of the criteria's regions (their WKT text) to the filters, joined to the previous
        /// filter with <paramref name="expressionType"/> and matched with <paramref name="operatorType"/>.
        /// </summary>
        public static void AppendLocationFilter(this List<IReportQueryFilter> filters, LocationCriteria criteria, ExpressionType expressionType, FieldRangeType operatorType, Guid id)
        {
            filters.Add(new ReadReportQueryFilter
            {
                Name = ReadFilter.RegionQuery,
                ExpressionType = expressionType,
                OperatorType = operatorType,
                Id = id,
                Value = criteria.SerializedRegions,
            });
        }
    }
}
