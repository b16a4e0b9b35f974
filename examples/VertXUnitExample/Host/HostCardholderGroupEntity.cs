// A cardholder group as the example host's directory holds it: the platform's "All cardholders" group, which every
// directory has and which grants no access point rule until a rule names it.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using SMCUnitExample.Host;

namespace VertXUnitExample.Host
{
    public sealed class HostCardholderGroupEntity : HostEntity, IBOCardholderGroup
    {
        public HostCardholderGroupEntity(Guid groupGuid, string name) : base(EntityType.CardholderGroup, name, groupGuid)
        {
        }

        public List<Guid> AccessPointRules { get; } = new List<Guid>();
        public string EmailAddress => string.Empty;
        public IList<Guid> DirectMembers => Children;

        public bool GetAllRelatedAccessPointRules(ref List<Guid> rules)
        {
            rules.AddRange(AccessPointRules);
            return AccessPointRules.Count > 0;
        }
    }
}
