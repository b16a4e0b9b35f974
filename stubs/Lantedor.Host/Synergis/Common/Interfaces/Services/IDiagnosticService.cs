// Stand-in for the host workspace's diagnostic service (traces of the client's diagnostics).
namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IDiagnosticService
    {
        void Trace(string message);

        void Trace(string message, System.Exception exception);
    
        /// <summary>Starts a nested scope of traces (until <see cref="ExitTraceScope"/>).</summary>
        void EnterTraceScope(string name);

        void ExitTraceScope();

        /// <summary>Traces the message made from that format and arguments.</summary>
        void TraceFormat(string format, params object[] args);
    }
}
