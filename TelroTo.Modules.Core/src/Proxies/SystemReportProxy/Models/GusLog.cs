namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    /// <summary>
    /// An online log entry of the update service, as the report service receives it.
    /// </summary>
    public class GusLog
    {
        public TelroTo.Common.Modules ModuleId { get; set; }
        public TelroTo.Common.LogSeverityLevel Level { get; set; }
        public string Message { get; set; }
        public string InnerMessage { get; set; }
        public string Exception { get; set; }
    }
}
