// Stand-in for the host workspace's diagnostic service (traces of the client's diagnostics).
namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IDiagnosticService
    {
        void Trace(string message);

        void Trace(string message, System.Exception exception);
    }
}
