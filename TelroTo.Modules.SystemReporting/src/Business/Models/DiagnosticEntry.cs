using System;

namespace TelroTo.Modules.SystemReporting.Business.Models
{
    /// <summary>
    /// A diagnostic of the reports, with the module's own code and type; it maps to and from the
    /// common diagnostic entry by name.
    /// </summary>
    public class DiagnosticEntry
    {
        public DiagnosticType Type { get; set; }

        public DiagnosticCode Code { get; set; }

        public string Message { get; set; }

        public string Context { get; set; }

        public string Details { get; set; }

        public DateTime Timestamp { get; set; }
    }
}
