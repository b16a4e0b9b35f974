// Stand-in for the host platform's credential contract.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Interfaces.Credentials
{
    public interface ICredential : ICloneable
    {
        /// <summary>A short text for logs.</summary>
        string DebugString { get; }

        /// <summary>What kind of credential it is (a card, a PIN, …).</summary>
        CredentialType CredentialType { get; }
    }
}
