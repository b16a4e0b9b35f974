// Stand-in for the host workspace's diagnostic service (traces the client's errors for support).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IDiagnosticService
    {
        void Trace(string message, Exception exception);
    }
}
