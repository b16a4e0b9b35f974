using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// An elevator of the unit as a synchronisation sends it.
    /// </summary>
    public class Elevator
    {
        public Elevator(Guid entityGuid, string name)
        {
            EntityGuid = entityGuid;
            Name = name;
        }

        public Guid EntityGuid { get; }

        public string Name { get; }

        public override string ToString() => $"Elevator {Name} ({EntityGuid})";
    }
}
