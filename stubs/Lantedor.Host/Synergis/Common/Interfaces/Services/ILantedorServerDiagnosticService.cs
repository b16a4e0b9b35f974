// Stand-in for the host platform's service that runs diagnostics on the servers (Lantedor.Synergis.Common.Interfaces.Services).
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface ILantedorServerDiagnosticService
    {
        event EventHandler<DiagnosticEventArgs> DiagnosticStarted;

        event EventHandler<DiagnosticEventArgs> DiagnosticUpdated;

        event EventHandler<DiagnosticEventArgs> DiagnosticCompleted;

        IEnumerable<ILantedorServerDiagnostic> ActiveDiagnostics { get; }

        /// <summary>Token of the background-process notice that shows the overall progress.</summary>
        Guid NotificationId { get; }

        string OutputDirectory { get; }

        void StopDiagnostic(Guid id);

        void ClearDiagnostic(Guid id);

        void StopDiagnostics();

        void ClearDiagnostics();
    }
}
