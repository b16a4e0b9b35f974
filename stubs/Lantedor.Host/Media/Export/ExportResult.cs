// Stand-in for the host media stack's results of an export (Lantedor.Media.Export.ExportResult).

namespace Lantedor.Media.Export
{
    public enum ExportResult
    {
        Success,
        Failure,
        Exception,
        Cancelled
    }
}
