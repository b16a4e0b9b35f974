// Stand-in for the host's global lists of entity types.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Config.Define
{
    public static class GlobalTypes
    {
        /// <summary>The entity types that can start actions (sources of events with actions).</summary>
        public static IReadOnlyCollection<EntityType> SupportActionsEntityTypes { get; } = new List<EntityType>
        {
            EntityType.Area, EntityType.Camera, EntityType.Cardholder, EntityType.Door, EntityType.Elevator,
            EntityType.Event, EntityType.Unit, EntityType.User, EntityType.Zone, EntityType.CommonEvent,
        }.AsReadOnly();
    }
}
