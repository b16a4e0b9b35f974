// Stand-in for the host platform's credentials a service portal presents, by service host location.
using System;
using System.Collections.Generic;

namespace Lantedor.ServiceModel.Security
{
    public class HostCredentialCollection
    {
        private readonly Dictionary<string, HostCredential> m_credentials = new Dictionary<string, HostCredential>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Sets the credential presented to the host at that location (replacing an earlier one).</summary>
        public void AddCredential(string location, HostCredential credential)
        {
            m_credentials[location ?? throw new ArgumentNullException(nameof(location))] = credential;
        }
    }
}
