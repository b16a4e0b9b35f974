// Stand-in for the host platform's identification of one party in an access request.
using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.Interfaces.Credentials;

namespace Lantedor.AccessControl.Interfaces.AccessResponses
{
    public class AccessIdentificationInfo
    {
        public Guid Cardholder { get; set; }

        /// <summary>The credentials presented.</summary>
        public IList<ICredential> CredentialsUsed { get; set; }
    }
}
