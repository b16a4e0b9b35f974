// Stand-in for the host platform's range of values with an operator on each bound (report query time ranges).
namespace Lantedor.Sentinel.Windows.Data.DataRanges
{
    public class DataRange<T>
    {
        public DataRange(T lowerBound, FieldRangeType lowerBoundOperator)
            : this(lowerBound, lowerBoundOperator, default(T), FieldRangeType.Unlimited)
        {
        }

        public DataRange(T lowerBound, FieldRangeType lowerBoundOperator, T upperBound, FieldRangeType upperBoundOperator)
        {
            LowerBound = lowerBound;
            LowerBoundOperator = lowerBoundOperator;
            UpperBound = upperBound;
            UpperBoundOperator = upperBoundOperator;
        }

        public T LowerBound { get; set; }

        public FieldRangeType LowerBoundOperator { get; set; }

        public T UpperBound { get; set; }

        public FieldRangeType UpperBoundOperator { get; set; }
    }
}
