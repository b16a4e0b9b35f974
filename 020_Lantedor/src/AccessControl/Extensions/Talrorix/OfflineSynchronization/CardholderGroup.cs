using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// A cardholder group as a synchronisation sends it.
    /// </summary>
    public class CardholderGroup
    {
        public CardholderGroup(Guid entityGuid, string name)
        {
            EntityGuid = entityGuid;
            Name = name;
        }

        public Guid EntityGuid { get; }

        public string Name { get; }

        public override string ToString() => $"CardholderGroup {Name} ({EntityGuid})";
    }
}
