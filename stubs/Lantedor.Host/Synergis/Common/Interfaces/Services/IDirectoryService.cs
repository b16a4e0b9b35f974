// Stand-in for the host workspace's directory service: the logon to a directory.
using Lantedor.Platform.Interfaces.Security;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IDirectoryService
    {
        /// <summary>Whether the application runs without a directory (local mode).</summary>
        bool IsLocalMode { get; }

        /// <summary>Shows the logon window filled from <paramref name="connection"/> (connecting at once when it auto-connects).</summary>
        void ShowLogIn(IDirectoryConnection connection);
    }
}
