// Stand-in for the host platform's token credential (a logon with an authentication token).
using Lantedor.Platform.Interfaces.Security;

namespace Lantedor.Platform.Security.Credentials
{
    public class SecurityCenterCredentials : ILoginCredential
    {
        public SecurityCenterCredentials(string token)
        {
            Token = token;
        }

        public string Token { get; }

        public string TryGetUsername() => null;
    }
}
