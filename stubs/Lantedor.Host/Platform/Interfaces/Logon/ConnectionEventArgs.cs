// Stand-in for the host platform's notice that a logon window connected (the directory, user and application to run).
using System;

namespace Lantedor.Platform.Interfaces.Logon
{
    public class ConnectionEventArgs : EventArgs
    {
        public ConnectionEventArgs(string directory, string username, string password, string appFilePath)
        {
            Directory = directory;
            Username = username;
            Password = password;
            AppFilePath = appFilePath;
        }

        public string Directory { get; }

        public string Username { get; }

        public string Password { get; }

        /// <summary>The program the connected system is opened with (null for a cloud system).</summary>
        public string AppFilePath { get; }
    }
}
