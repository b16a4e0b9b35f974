// Stand-in for the host platform's credential a client presents to a server's service host (Lantedor.ServiceModel.Security.HostCredential).
using System.Security;

namespace Lantedor.ServiceModel.Security
{
    public sealed class HostCredential
    {
        private HostCredential(string userName, SecureString password)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; }

        /// <summary>A read-only copy of the password it was made with.</summary>
        public SecureString Password { get; }

        /// <summary>A credential of that user name and password; the password is copied and made read-only.</summary>
        public static HostCredential CreatePasswordHostCredential(string userName, SecureString password)
        {
            SecureString copy = password.Copy();
            copy.MakeReadOnly();
            return new HostCredential(userName, copy);
        }
    }
}
