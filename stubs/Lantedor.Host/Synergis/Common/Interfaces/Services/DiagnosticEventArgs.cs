// Stand-in for the host platform's notice that a server diagnostic started, progressed or completed.
using System;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public class DiagnosticEventArgs : EventArgs
    {
        public DiagnosticEventArgs(ILantedorServerDiagnostic diagnostic)
        {
            Diagnostic = diagnostic;
        }

        public ILantedorServerDiagnostic Diagnostic { get; }
    }
}
