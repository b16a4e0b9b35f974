// Stand-in for the host platform's description of a connection to a directory (address and credentials).
namespace Lantedor.Platform.Interfaces.Security
{
    public interface IDirectoryConnection
    {
        string Directory { get; }

        ILoginCredential UserCredential { get; }

        ILoginCredential SupervisorCredential { get; }

        /// <summary>Whether the logon starts without showing the logon window.</summary>
        bool AutoConnect { get; }
    }
}
