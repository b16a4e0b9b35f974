using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Documents
{
    /// <summary>
    /// An I/O zone (inputs that arm, disarm and trigger outputs) of the unit as a synchronisation sends it.
    /// </summary>
    public class IoZone
    {
        public IoZone(Guid entityGuid, string name)
        {
            EntityGuid = entityGuid;
            Name = name;
        }

        public Guid EntityGuid { get; }

        public string Name { get; }

        public override string ToString() => $"IoZone {Name} ({EntityGuid})";
    }
}
