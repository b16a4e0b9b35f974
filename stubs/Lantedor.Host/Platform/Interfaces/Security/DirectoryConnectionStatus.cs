// Stand-in for the host platform's state of the connection to a directory while its capabilities are read (Lantedor.Platform.Interfaces.Security.DirectoryConnectionStatus).
namespace Lantedor.Platform.Interfaces.Security
{
    public enum DirectoryConnectionStatus
    {
        Unknown,
        Validating,
        Connected
    }
}
