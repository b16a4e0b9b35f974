// Stand-in for the host platform's answer to a diagnostic request: its log entries.
using System.Collections.Generic;

namespace Lantedor.Synergis.Routables.Actions.Diagnostic
{
    public class DiagnosticResponse
    {
        public List<DiagnosticLogItem> LogItems { get; } = new List<DiagnosticLogItem>();
    }
}
