using System;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// A schedule used by the unit's doors, zones, rules or areas, as a synchronisation sends it.
    /// </summary>
    public class Schedule
    {
        public Schedule(Guid entityGuid, string name)
        {
            EntityGuid = entityGuid;
            Name = name;
        }

        public Guid EntityGuid { get; }

        public string Name { get; }

        public override string ToString() => $"Schedule {Name} ({EntityGuid})";
    }
}
