using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// A visitor delegation (a visitor and the cardholders who may escort them) as a synchronisation sends it.
    /// </summary>
    public class VisitorDelegation
    {
        public VisitorDelegation(Guid entityGuid, string name)
        {
            EntityGuid = entityGuid;
            Name = name;
        }

        public Guid EntityGuid { get; }

        public string Name { get; }

        public override string ToString() => $"VisitorDelegation {Name} ({EntityGuid})";
    }
}
