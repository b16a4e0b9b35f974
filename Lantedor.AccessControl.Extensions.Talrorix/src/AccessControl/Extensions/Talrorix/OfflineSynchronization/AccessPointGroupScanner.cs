/*
 * Lists a unit's doors, elevators and access points from the datastore proxy, looking the unit up
 * again by its Guid on each call. Prefetch walks the same three Guid lists on the proxy's update
 * thread. The getters turn doors and elevators into Door and Elevator values and return access
 * points as bare Guids. The custom-field entities are the unit's doors and elevators, chosen by
 * whether the custom-field policy lists their entity type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>
    /// The unit's doors, elevators and access points. The entities picked by custom field values are those of
    /// the unit whose type has custom fields to synchronise.
    /// </summary>
    public sealed class AccessPointGroupScanner : IAccessPointGroupScanner
    {
        private readonly IDatastoreProxy m_proxy;
        private readonly Guid m_unitGuid;
        private readonly ICustomFieldToSynchronizePolicy m_customFields;

        public AccessPointGroupScanner(Lantedor.AccessControl.Extensions.Interfaces.IAccessControlDataModel dataModel, Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IDeviceExtensionDescriptor descriptor,
            IDatastoreProxy proxy, Lantedor.Diagnostics.Logging.ILogger logger, Guid unitGuid, ICustomFieldToSynchronizePolicy customFieldToSyncPolicy)
        {
            m_proxy = proxy;
            m_unitGuid = unitGuid;
            m_customFields = customFieldToSyncPolicy;
        }

        /// <summary>
        /// Read through the entity manager on every access, so methods that need the unit more than
        /// once copy it into a local first.
        /// </summary>
        private IBOAccessControlUnit Unit => m_proxy.EntityManager.GetEntity<IBOAccessControlUnit>(m_unitGuid);

        /// <summary>Loads the unit's doors, elevators and access points into the proxy before they are scanned.</summary>
        public System.Threading.Tasks.Task Prefetch()
            => System.Threading.Tasks.Task.Run(() => m_proxy.EntityManager.QueueAndWaitUpdateWorkItem(() =>
            {
                var unit = Unit;
                if (unit == null)
                    return;
                // Doors, then elevators, then access points; a Guid found in more than one list is
                // checked once per list.
                foreach (var g in unit.Doors.Concat(unit.Elevators).Concat(unit.GetUnitAccessPoints()))
                    m_proxy.EntityManager.EntityExist(g, false);
            }));

        public IEnumerable<Door> GetDoors()
            => ProxyEntities.Get<IBODoor>(m_proxy, Unit?.Doors).Select(d => new Door(d.EntityGuid, d.Name)).ToList();

        public IEnumerable<Elevator> GetElevators()
            => ProxyEntities.Get<IBOElevator>(m_proxy, Unit?.Elevators).Select(e => new Elevator(e.EntityGuid, e.Name)).ToList();

        public IEnumerable<Guid> GetAccessPoints() => Unit?.GetUnitAccessPoints().ToList() ?? new List<Guid>();

        public IEnumerable<Guid> GetEntitiesFromCustomFieldValues()
        {
            // A null policy or a null type list gives an empty set, so nothing is picked; with
            // types {Door}, only unit.Doors is returned.
            var types = new HashSet<EntityType>(m_customFields?.EntityTypesWithCustomFieldsToSync ?? Enumerable.Empty<EntityType>());
            var unit = Unit;
            if (unit == null)
                return new List<Guid>();
            return (types.Contains(EntityType.Door) ? unit.Doors : new List<Guid>())
                .Concat(types.Contains(EntityType.Elevator) ? unit.Elevators : new List<Guid>())
                .ToList();
        }
    }
}
