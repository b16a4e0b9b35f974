// Stand-in for the host platform's user name and password credential (with an optional Windows domain).
using System.Security;
using Lantedor.Platform.Interfaces.Security;

namespace Lantedor.Platform.Security.Credentials
{
    public class LoginCredentials : ILoginCredential
    {
        public LoginCredentials(string username, SecureString password, string domain, bool isWindowsAccount)
        {
            Username = username;
            Password = password;
            Domain = domain;
            IsWindowsAccount = isWindowsAccount;
        }

        public string Username { get; }

        public SecureString Password { get; }

        public string Domain { get; }

        public bool IsWindowsAccount { get; }

        /// <summary>Splits "DOMAIN\user" or "user@domain" into the user name and the domain (empty when none).</summary>
        public static void SplitUsernameAndDomain(string value, out string username, out string domain)
        {
            username = value ?? string.Empty;
            domain = string.Empty;
            int backslash = username.IndexOf('\\');
            if (backslash >= 0)
            {
                domain = username.Substring(0, backslash);
                username = username.Substring(backslash + 1);
                return;
            }

            int at = username.LastIndexOf('@');
            if (at > 0)
            {
                domain = username.Substring(at + 1);
                username = username.Substring(0, at);
            }
        }

        public string TryGetUsername() => Username;
    }
}
