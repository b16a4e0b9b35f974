// Stand-in for the host platform's log entry received from a server's remote logger (Lantedor.ServiceModel.Diagnostics.RemoteLogEntry).
namespace Lantedor.ServiceModel.Diagnostics
{
    public class RemoteLogEntry
    {
    }
}
