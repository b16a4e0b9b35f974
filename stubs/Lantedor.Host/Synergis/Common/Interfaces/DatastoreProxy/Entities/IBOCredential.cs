// Stand-in for the host platform's credential business object.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOCredential : IBOEntity
    {
        AccessStatus AccessStatus { get; }
        Guid Cardholder { get; }
        CredentialType CredentialType { get; }
        string XmlData { get; }
        int UniqueNumericId { get; }
        Lantedor.Sentinel.Common.Interfaces.Credentials.ICredential Credential { get; }
    }
}
