// Stand-in for the host platform's data-contract carrier of a SecureString (a password sent in a routable). The text
// is kept in a SecureString in memory and written as text only when the contract is serialized.
using System.Runtime.Serialization;
using System.Security;

namespace Lantedor.Security
{
    [DataContract]
    public class SecureStringContainer
    {
        private SecureString m_value;

        public SecureStringContainer(SecureString value)
        {
            m_value = value?.Copy();
            m_value?.MakeReadOnly();
        }

        /// <summary>A copy of the carried text.</summary>
        public SecureString SecureString => m_value?.Copy();

        [DataMember]
        private string Text
        {
            get => m_value?.ToUnsecureString();
            set
            {
                if (value == null) { m_value = null; return; }
                var secure = new SecureString();
                foreach (char c in value) secure.AppendChar(c);
                secure.MakeReadOnly();
                m_value = secure;
            }
        }
    }
}
