// Stand-in for the host platform's credential of the Windows user running the process.
using System;
using Lantedor.Platform.Interfaces.Security;

namespace Lantedor.Platform.Security.Credentials
{
    public sealed class IntegratedCredentials : ILoginCredential
    {
        private IntegratedCredentials()
        {
        }

        public static IntegratedCredentials Current { get; } = new IntegratedCredentials();

        public string Username => Environment.UserName;

        public string TryGetUsername() => Username;
    }
}
