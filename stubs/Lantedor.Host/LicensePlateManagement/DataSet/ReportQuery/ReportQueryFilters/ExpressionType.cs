// Stand-in for the host platform's way a report query filter joins the filters before it.
namespace Lantedor.LicensePlateManagement.DataSet.ReportQuery.ReportQueryFilters
{
    public enum ExpressionType
    {
        AND,
        Or,
        Xor,
        Equal,
        EqualTo,
        Exactly,
        OR,
        Valid,
    }
}
