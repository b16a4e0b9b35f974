// Stand-in for the host platform's cardholder business object.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOCardholder : IBOEntity
    {
        AccessStatus AccessStatus { get; }
        bool AntipassbackExemption { get; }
        bool UseExtendedGrantTime { get; }
        List<Guid> Credentials { get; }
        bool GetAllRelatedAccessPointRules(ref List<Guid> rules);

        string FirstName { get; }

        string LastName { get; }
        void AddCredential(Guid credential);
        void RemoveCredential(Guid credential);

        ExpirationMode ExpirationMode { get; }

        string EmailAddress { get; }
    }
}
