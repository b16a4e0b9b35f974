using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// An area as a synchronisation sends it.
    /// </summary>
    public class Area
    {
        public Area(Guid entityGuid, string name)
        {
            EntityGuid = entityGuid;
            Name = name;
        }

        public Guid EntityGuid { get; }

        public string Name { get; }

        public override string ToString() => $"Area {Name} ({EntityGuid})";
    }
}
