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
    }
}
