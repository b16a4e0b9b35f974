// Stand-in for the host platform's fields of a hit that a report query can filter on.
namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters
{
    public enum HitFilter
    {
        Type,
        Action,
        ListName,
        AcceptReasons,
        Processed,
        AcceptReason,
        HitType,
        IsPostMatched,
        PostMatched,
        RejectReason,
        UserAction,
    }
}
