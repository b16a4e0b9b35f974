// Stand-in for the host platform's logon state of a datastore proxy (the directory and credentials it logged on with).
using Lantedor.Platform.Interfaces.Security;
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface ILoginManager
    {
        bool IsLoggedOn { get; }

        /// <summary>The endpoint of the directory the user first logged on to.</summary>
        string OriginalDirectoryEndpoint { get; }

        ILoginCredential UserCredentials { get; }

        ILoginCredential SupervisorCredentials { get; }

        /// <summary>The directory the proxy is connected to.</summary>
        string ActualDirectoryEndpoint { get; }

        int DirectoryPort { get; }

        string ShortDirectoryName { get; }

        /// <summary>The directory's name once resolved (the endpoint connected to).</summary>
        string ResolvedDirectoryName { get; }

        /// <summary>The server the client is connected to.</summary>
        Guid DirectlyConnectedServerId { get; }

        IDirectoryInfoConnection CreateDirectoryInfoConnection();

        /// <summary>Changes the logged-on user's password; the task fails when the directory refuses it.</summary>
        System.Threading.Tasks.Task ChangeOwnPasswordAsync(System.Security.SecureString newPassword);
    }
}
