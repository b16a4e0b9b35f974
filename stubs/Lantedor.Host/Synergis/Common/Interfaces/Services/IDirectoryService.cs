// Stand-in for the host workspace's directory service: the logon to a directory.
using Lantedor.Platform.Interfaces.Security;
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface IDirectoryService
    {
        /// <summary>Whether the application runs without a directory (local mode).</summary>
        bool IsLocalMode { get; }

        /// <summary>Shows the logon window filled from <paramref name="connection"/> (connecting at once when it auto-connects).</summary>
        void ShowLogIn(IDirectoryConnection connection);

        /// <summary>How many times a failed log-on is retried (-1: without end).</summary>
        int RetryCount { get; set; }

        void BeginLogOn(string userName, System.Security.SecureString password, string directory, bool useWindowsCredentials);

        void CancelLogOn();

        IDatastoreProxy Proxy { get; }

        bool IsIdleMode { get; }

        void ResumeFromIdleMode();
    }
}
