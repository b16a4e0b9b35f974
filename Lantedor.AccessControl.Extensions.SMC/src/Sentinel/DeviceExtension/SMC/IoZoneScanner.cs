/*
 * Builds a patch of all of the unit's I/O zones by loading each zone of the unit and keeping only
 * those flagged as I/O zones.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System;
    using System.Linq;
    using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
    using Lantedor.Sentinel.DeviceExtension.SMC.Documents;
    using Lantedor.Sentinel.DeviceExtension.SMC.Manager.Interfaces;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

    /// <summary>The unit's I/O zones, all sent again (nothing removed: the unit drops what a full patch leaves out).</summary>
    public sealed class IoZoneScanner : IIoZoneScanner
    {
        private readonly IDatastoreProxy m_proxy;
        private readonly IBOAccessControlUnit m_unit;

        public IoZoneScanner(IDatastoreProxy proxy, IBOAccessControlUnit unit, SynchronizationDataSource source)
        {
            m_proxy = proxy;
            // When no unit is given, it is looked up from the source's unit Guid; if that also
            // fails, the patch comes out empty.
            m_unit = unit ?? proxy.EntityManager.GetEntity<IBOAccessControlUnit>(source.UnitGuid);
        }

        /// <summary>
        /// The second array, of removals, is always empty.
        /// </summary>
        public IoZonePatch GetIoZonesToSync()
            => new IoZonePatch(
                (m_unit?.Zones ?? new Guid[0])
                    .Select(g => m_proxy.EntityManager.GetEntity<IBOZone>(g))
                    .Where(z => z != null && z.IsIoZone)
                    .Select(z => new IoZone(z.EntityGuid, z.Name))
                    .ToArray(),
                new Guid[0]);
    }
}
