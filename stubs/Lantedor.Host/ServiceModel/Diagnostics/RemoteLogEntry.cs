// Stand-in for the host platform's log entry received from a server's remote logger (Lantedor.ServiceModel.Diagnostics.RemoteLogEntry).
namespace Lantedor.ServiceModel.Diagnostics
{
    public class RemoteLogEntry
    {
        public string Message { get; set; }

        public string LoggerName { get; set; }

        /// <summary>The context (tracing id) the entry was logged under.</summary>
        public string Context { get; set; }
    }
}
