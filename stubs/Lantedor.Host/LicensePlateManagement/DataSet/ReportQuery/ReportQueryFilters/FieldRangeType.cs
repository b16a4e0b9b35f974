// Stand-in for the host platform's operator of a report query filter (how a field is compared with the filter's value).
namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters
{
    public enum FieldRangeType
    {
        Equals,
        Different,
        StartWith,
        Before,
        Since,
        Between,
        Contains,
        LessThan,
        GreaterThan,
        LessThanOrEqual,
        And,
        Equal,
        Exactly,
        GreaterThanOrEqual,
        Inclusive,
        IsEqual,
        LeftPartial,
        Or,
        Partial,
        PartialMatch,
        Similar,
        Single,
        Starting,
    }
}
