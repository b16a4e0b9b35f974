// Stand-in for the host platform's operator of one bound of a data range (report query time ranges).
namespace Lantedor.Sentinel.Windows.Data.DataRanges
{
    public enum FieldRangeType
    {
        Unlimited,
        GreaterThan,
        GreaterThanOrEqualTo,
        LessThan,
        LessThanOrEqualTo,
        Closed,
        OpenClosed,
        Unbounded,
        Open,
    }
}
