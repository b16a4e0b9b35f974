// Stand-in for the host's Lantedor.LicensePlateManagement.DataSet.ReportQuery.DataRange<T>: a query range whose bound
// operators are given as licence-plate report query operators.
using System;
using Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters;
using RangeOperator = Lantedor.Sentinel.Windows.Data.DataRanges.FieldRangeType;

namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery
{
    public class DataRange<T> : Lantedor.Sentinel.Windows.Data.DataRanges.DataRange<T>
    {
        public DataRange(T lowerBound, FieldRangeType lowerBoundOperator, T upperBound, FieldRangeType upperBoundOperator)
            : base(lowerBound, ToRangeOperator(lowerBoundOperator), upperBound, ToRangeOperator(upperBoundOperator))
        {
        }

        /// <summary>The bound operator of a query operator; only the comparison operators are bound operators.</summary>
        private static RangeOperator ToRangeOperator(FieldRangeType operatorType)
        {
            switch (operatorType)
            {
                case FieldRangeType.GreaterThan:
                    return RangeOperator.GreaterThan;
                case FieldRangeType.GreaterThanOrEqual:
                    return RangeOperator.GreaterThanOrEqualTo;
                case FieldRangeType.LessThan:
                    return RangeOperator.LessThan;
                case FieldRangeType.LessThanOrEqual:
                    return RangeOperator.LessThanOrEqualTo;
                default:
                    throw new ArgumentOutOfRangeException(nameof(operatorType), operatorType, "Not a bound operator");
            }
        }
    }
}
