// Stand-in for the host platform's connection that reads a directory's capabilities before logon (Lantedor.Platform.Interfaces.Security.IDirectoryInfoConnection).
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Platform.Interfaces.Security
{
    public interface IDirectoryInfoConnection
    {
        DirectoryCapabilities Capabilities { get; }
    
        Task<DirectoryCapabilities> ConnectAsync(string directory, CancellationToken ct);
    }
}
