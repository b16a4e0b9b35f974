// Stand-in for the host platform's report query filter on the place of the reads and hits.
using System;
using System.Collections.Generic;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters
{
    public class PositionReportQueryFilter : IReportQueryFilter
    {
        public PositionFilter Name { get; set; }

        public Guid Id { get; set; }

        public ExpressionType ExpressionType { get; set; }

        public FieldRangeType OperatorType { get; set; }

        public object Value { get; set; }

        public List<IReportQueryFilter> Children { get; set; }
    }
}
