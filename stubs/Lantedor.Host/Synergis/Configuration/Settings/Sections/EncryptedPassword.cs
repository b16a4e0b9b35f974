// Stand-in for the host configuration's stored password (Lantedor.Synergis.Configuration.Settings.Sections.EncryptedPassword): it keeps a read-only copy of the secure string it was made from, nothing in clear text.
using System.Security;

namespace Lantedor.Synergis.Configuration.Settings.Sections
{
    public sealed class EncryptedPassword
    {
        private readonly SecureString m_password;

        private EncryptedPassword(SecureString password)
        {
            m_password = password;
        }

        /// <summary>A stored password holding a read-only copy of that secure string.</summary>
        public static EncryptedPassword Create(SecureString password)
        {
            SecureString copy = password.Copy();
            copy.MakeReadOnly();
            return new EncryptedPassword(copy);
        }
    }
}
