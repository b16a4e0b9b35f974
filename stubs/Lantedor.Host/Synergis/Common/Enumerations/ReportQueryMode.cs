// Stand-in for the host platform's modes of a report query (none is named by the code here; the report hands its mode to its query).
namespace Lantedor.Synergis.Common.Enumerations
{
    public enum ReportQueryMode
    {
    }
}
