using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// An access rule as a synchronisation sends it.
    /// </summary>
    public class AccessRule
    {
        public AccessRule(Guid entityGuid, string name)
        {
            EntityGuid = entityGuid;
            Name = name;
        }

        public Guid EntityGuid { get; }

        public string Name { get; }

        public override string ToString() => $"AccessRule {Name} ({EntityGuid})";
    }
}
