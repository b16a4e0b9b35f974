// Stand-in for the host platform's action sent to Security Desk users (display entities in their tiles).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Routables.Actions
{
    public class SecurityDeskAction : RoutableAction
    {
        /// <summary>The time to play the entities back from; null shows them live.</summary>
        public DateTime? PlaybackTime { get; set; }

        /// <summary>The kinds of entities the action can display.</summary>
        public static IList<EntityType> SupportedEntityTypes { get; } = new List<EntityType>
        {
            EntityType.Camera, EntityType.CameraSequence, EntityType.Area, EntityType.Door, EntityType.Elevator,
            EntityType.Zone, EntityType.IntrusionArea, EntityType.Alarm, EntityType.LprUnit, EntityType.Map, EntityType.TileLayout
        }.AsReadOnly();

        /// <summary>The users, groups or applications the entities are shown to.</summary>
        public List<Guid> Recipients { get; set; } = new List<Guid>();

        /// <summary>The entities to display.</summary>
        public List<Guid> Entities { get; set; } = new List<Guid>();

        /// <summary>Whether the entities are shown even where the recipient's tiles are busy.</summary>
        public bool ForceDisplay { get; set; }

        /// <summary>The message shown with the entities.</summary>
        public string Message { get; set; }
    }
}
