// Stand-in for the host's global lists of entity types and the definition of each entity type. An entity type is
// named by the text id 30000 + its number and is displayed unless it is None, Unknown or All.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Config.Define
{
    public static class GlobalTypes
    {
        /// <summary>The entity types that can start actions (sources of events with actions).</summary>
        public static ReadOnlyCollection<EntityType> SupportActionsEntityTypes { get; } = new List<EntityType>
        {
            EntityType.Area, EntityType.Camera, EntityType.Cardholder, EntityType.Door, EntityType.Elevator,
            EntityType.Event, EntityType.Unit, EntityType.User, EntityType.Zone, EntityType.CommonEvent,
        }.AsReadOnly();

        public static EntityDefinition GetEntityDefinition(EntityType entityType) =>
            new EntityDefinition(entityType, 30000 + (int)entityType, entityType != EntityType.None && entityType != EntityType.Unknown && entityType != EntityType.All);

        /// <summary>The entity types that live in the area hierarchy.</summary>
        public static ReadOnlyCollection<EntityType> HierarchichalEntityTypes { get; } = new List<EntityType>
        {
            EntityType.Area, EntityType.Camera, EntityType.Door, EntityType.Elevator, EntityType.Zone, EntityType.IntrusionArea,
            EntityType.LprUnit, EntityType.Patroller, EntityType.CashRegister, EntityType.Sequence, EntityType.AccessPoint,
        }.AsReadOnly();

        /// <summary>The hierarchical types and the other types the system configuration can hold.</summary>
        public static ReadOnlyCollection<EntityType> AllHierarchichalEntityTypes { get; } = new List<EntityType>(HierarchichalEntityTypes)
        {
            EntityType.Partition, EntityType.Cardholder, EntityType.CardholderGroup, EntityType.Credential, EntityType.User,
            EntityType.UserGroup, EntityType.Network, EntityType.Unit, EntityType.Device, EntityType.CustomEntity,
        }.AsReadOnly();

        /// <summary>The role types whose children follow the role into a partition (none in the stand-in).</summary>
        public static ReadOnlyCollection<System.Guid> RolesWithPartitionRelatedChildren { get; } = new List<System.Guid>().AsReadOnly();
    }
}
