// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.ReportError (why a report query, or one of its sub-queries, failed).
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public enum ReportError
    {
        None,
        TimeoutExpired,
        NoError = None,
        Timeout = TimeoutExpired,
        PartialReport,
        VersionSingleEntityLprDataHasNoRecords,
    }
}
