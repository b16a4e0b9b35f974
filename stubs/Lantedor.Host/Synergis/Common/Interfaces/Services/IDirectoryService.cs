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

        /// <summary>Raised as a logon started with <see cref="LogOn"/> goes on, with the result code reached.</summary>
        event System.EventHandler<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LogonStatusEventArgs> LogonStatus;

        /// <summary>Whether the session is idle (locked) and waits for the user's password again.</summary>
        bool IsIdleMode { get; }

        /// <summary>The proxy the service logs on with.</summary>
        Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IDatastoreProxy Proxy { get; }

        /// <summary>Starts a logon to <paramref name="directory"/>; its progress comes through <see cref="LogonStatus"/>.</summary>
        void LogOn(string directory, string username, System.Security.SecureString password);

        /// <summary>Stops the logon in progress.</summary>
        void CancelLogOn();
        /// <summary>How many times a failed log-on is retried (-1: without end).</summary>
        int RetryCount { get; set; }

        void BeginLogOn(string userName, System.Security.SecureString password, string directory, bool useWindowsCredentials);




        void ResumeFromIdleMode();
    }
}
