using System;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Documents
{
    /// <summary>
    /// The change of the unit's I/O zones a synchronisation sends: zones to add or update, and zones to remove.
    /// </summary>
    public sealed class IoZonePatch
    {
        public IoZonePatch(IoZone[] addOrUpdate, Guid[] remove)
        {
            AddOrUpdate = addOrUpdate ?? new IoZone[0];
            Remove = remove ?? new Guid[0];
        }

        public IoZone[] AddOrUpdate { get; }

        public Guid[] Remove { get; }
    }
}
