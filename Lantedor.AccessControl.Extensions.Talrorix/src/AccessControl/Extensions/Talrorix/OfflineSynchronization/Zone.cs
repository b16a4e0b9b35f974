using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// A zone as a synchronisation sends it.
    /// </summary>
    public class Zone
    {
        public Zone(Guid entityGuid, string name)
        {
            EntityGuid = entityGuid;
            Name = name;
        }

        public Guid EntityGuid { get; }

        public string Name { get; }

        public override string ToString() => $"Zone {Name} ({EntityGuid})";
    }
}
