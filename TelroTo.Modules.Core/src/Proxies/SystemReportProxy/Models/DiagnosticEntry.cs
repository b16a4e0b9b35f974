namespace TelroTo.Modules.Core.Proxies.SystemReportProxy.Models
{
    /// <summary>
    /// Wire form of a diagnostic entry of the update service.
    /// </summary>
    public class DiagnosticEntry
    {
        public TelroTo.Common.Diagnostics.DiagnosticType Type { get; set; }
        public TelroTo.Common.Diagnostics.DiagnosticCode Code { get; set; }
        public string Message { get; set; }
        public string Context { get; set; }
        public string Details { get; set; }
        public System.DateTime Timestamp { get; set; }
    }
}
