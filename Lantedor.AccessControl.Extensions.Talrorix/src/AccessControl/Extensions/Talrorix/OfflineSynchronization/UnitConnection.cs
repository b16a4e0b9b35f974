using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// A peer unit this unit exchanges antipassback and account data with.
    /// </summary>
    public class UnitConnection
    {
        public UnitConnection(Guid entityGuid, string name)
        {
            EntityGuid = entityGuid;
            Name = name;
        }

        public Guid EntityGuid { get; }

        public string Name { get; }

        public override string ToString() => $"UnitConnection {Name} ({EntityGuid})";
    }
}
