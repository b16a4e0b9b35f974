// Stand-in for the host platform's filter of a licence-plate report query (one condition: what it filters, its operator, how it joins the others, its value and sub-conditions).
using System;
using System.Collections.Generic;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters
{
    public interface IReportQueryFilter
    {
        Guid Id { get; set; }

        /// <summary>How this condition joins the conditions before it.</summary>
        ExpressionType ExpressionType { get; set; }

        FieldRangeType OperatorType { get; set; }

        /// <summary>The value compared (a flag, a list of plates or names, a time range, field name and value pairs).</summary>
        object Value { get; set; }

        /// <summary>Conditions joined to this one.</summary>
        List<IReportQueryFilter> Children { get; set; }
    }
}
