// Stand-in for the host platform's visitor information (a visitor's identity, visit dates and escorts).
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IVisitorInfo
    {
        Guid Guid { get; }

        string Name { get; }

        string FirstName { get; }

        string LastName { get; }

        DateTime ActivationDate { get; }

        DateTime ExpirationDate { get; }

        DateTime VisitDate { get; }

        ExpirationMode ExpirationMode { get; }

        DateTime CheckinDate { get; }

        DateTime CheckoutDate { get; }

        Guid Escort { get; }

        Guid Escort2 { get; }

        bool MandatoryEscort { get; }

        ICustomFieldCollection CustomFields { get; }
    }
}
