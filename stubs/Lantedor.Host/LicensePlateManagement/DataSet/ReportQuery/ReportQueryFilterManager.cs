// Stand-in for the host's filter list of a licence-plate report query (Lantedor.LicensePlateManagement.DataSet.ReportQuery): the conditions on reads' and hits' fields, one per field unless added alongside.
using System;
using System.Collections.Generic;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public class ReportQueryFilterManager
    {
        /// <summary>The conditions, in the order added.</summary>
        public List<IReportQueryFilter> Filters { get; } = new List<IReportQueryFilter>();

        /// <summary>Sets the condition on a read field: it replaces the one on that field when <paramref name="replaceExisting"/>, else it is added alongside.</summary>
        public ReadReportQueryFilter AddOrUpdateFilter<T>(ReadFilter filter, T value, ExpressionType expressionType = default, FieldRangeType operatorType = default, bool replaceExisting = true, Guid id = default)
        {
            var existing = replaceExisting ? Filters.Find(f => f is ReadReportQueryFilter r && r.Name == filter) as ReadReportQueryFilter : null;
            var result = existing ?? new ReadReportQueryFilter { Name = filter, Children = new List<IReportQueryFilter>() };
            Set(result, value, expressionType, operatorType, id, existing == null);
            return result;
        }

        /// <summary>Sets the condition on a hit field: it replaces the one on that field when <paramref name="replaceExisting"/>, else it is added alongside.</summary>
        public HitReportQueryFilter AddOrUpdateFilter<T>(HitFilter filter, T value, ExpressionType expressionType = default, FieldRangeType operatorType = default, bool replaceExisting = true, Guid id = default)
        {
            var existing = replaceExisting ? Filters.Find(f => f is HitReportQueryFilter h && h.Name == filter) as HitReportQueryFilter : null;
            var result = existing ?? new HitReportQueryFilter { Name = filter, Children = new List<IReportQueryFilter>() };
            Set(result, value, expressionType, operatorType, id, existing == null);
            return result;
        }

        private void Set(IReportQueryFilter filter, object value, ExpressionType expressionType, FieldRangeType operatorType, Guid id, bool isNew)
        {
            filter.Value = value;
            filter.ExpressionType = expressionType;
            filter.OperatorType = operatorType;
            filter.Id = id;
            if (isNew)
            {
                Filters.Add(filter);
            }
        }

        /// <summary>Sets the condition on the place of the reads or hits: it replaces the one on that place when <paramref name="replaceExisting"/>, else it is added alongside.</summary>
        public PositionReportQueryFilter AddOrUpdateFilter<T>(PositionFilter filter, T value, ExpressionType expressionType = default, FieldRangeType operatorType = default, bool replaceExisting = true, Guid id = default)
        {
            var existing = replaceExisting ? Filters.Find(f => f is PositionReportQueryFilter p && p.Name == filter) as PositionReportQueryFilter : null;
            var result = existing ?? new PositionReportQueryFilter { Name = filter, Children = new List<IReportQueryFilter>() };
            Set(result, value, expressionType, operatorType, id, existing == null);
            return result;
        }
    }
}
