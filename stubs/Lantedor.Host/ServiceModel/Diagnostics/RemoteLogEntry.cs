// Stand-in for the host platform's log entry received from a server's remote logger (Lantedor.ServiceModel.Diagnostics.RemoteLogEntry).
namespace Lantedor.ServiceModel.Diagnostics
{
    /// <summary>A log entry as a server's remote logger sends it (message, logger name, context and the rest of the entry).</summary>
    public class RemoteLogEntry : Lantedor.Diagnostics.Logging.Core.LogEntry
    {
    }
}
