// Stand-in for the host platform's request to find or show an entity on a map (Lantedor.Platform.Interfaces.Maps.RequestedEntityContext).
using System;
using Lantedor.Synergis.Common.Interfaces.Fields;

namespace Lantedor.Platform.Interfaces.Maps
{
    public class RequestedEntityContext
    {
        public RequestedEntityContext(Guid entityId, FieldsCollection fields = null, IMapObject mapObject = null)
        {
            EntityId = entityId;
            Fields = fields;
            MapObject = mapObject;
        }

        public Guid EntityId { get; }

        /// <summary>The fields of the event that asked for the entity, or null.</summary>
        public FieldsCollection Fields { get; }

        /// <summary>The map object already known for the entity, or null.</summary>
        public IMapObject MapObject { get; }

        /// <summary>The requested entity (the same id as EntityId).</summary>
        public Guid EntityGuid => EntityId;
    }
}
