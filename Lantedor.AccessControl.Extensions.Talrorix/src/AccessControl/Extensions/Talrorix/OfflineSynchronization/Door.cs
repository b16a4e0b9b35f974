using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// A door of the unit as a synchronisation sends it.
    /// </summary>
    public class Door
    {
        public Door(Guid entityGuid, string name)
        {
            EntityGuid = entityGuid;
            Name = name;
        }

        public Guid EntityGuid { get; }

        public string Name { get; }

        public override string ToString() => $"Door {Name} ({EntityGuid})";
    }
}
