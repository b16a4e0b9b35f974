// Stand-in for the host platform's kinds of report queries (none is named by the code here).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ReportQueryType
    {
    }
}
