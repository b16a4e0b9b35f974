// Stand-in for the host platform's cardholder group business object.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOCardholderGroup : IBOEntity
    {
        bool GetAllRelatedAccessPointRules(ref List<Guid> rules);

        string EmailAddress { get; }

        /// <summary>The group's own members (cardholders and groups), not those of its member groups.</summary>
        IList<Guid> DirectMembers { get; }
    }
}
