// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ContentHelper (the entities a tile's content shows).
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public static class ContentHelper
    {
        /// <summary>The entities of the group's contents, in order, without repeats.</summary>
        public static IList<Guid> FindAssociatedEntityGuids(ITileContentGroup contentGroup)
        {
            return (contentGroup?.Contents ?? new List<ITileContent>()).OfType<IEntityContent>().Select(c => c.EntityGuid).Distinct().ToList();
        }

        /// <summary>The entity of the content shown now, else the group's first entity; empty when none.</summary>
        public static Guid FindAssociatedEntityGuid(ITileContentGroup contentGroup)
        {
            if (contentGroup?.Current is IEntityContent current)
            {
                return current.EntityGuid;
            }
            return FindAssociatedEntityGuids(contentGroup).FirstOrDefault();
        }

        /// <summary>The access point group (door, elevator or area) among the group's entities, or null.</summary>
        public static IBOEntity FindAssociatedAPG(IDatastoreProxy proxy, ITileContentGroup contentGroup)
        {
            foreach (var entityGuid in FindAssociatedEntityGuids(contentGroup))
            {
                var entity = proxy?.EntityManager?.GetEntity<IBOEntity>(entityGuid);
                if (entity != null && (entity.Type == EntityType.Door || entity.Type == EntityType.Elevator || entity.Type == EntityType.Area))
                {
                    return entity;
                }
            }
            return null;
        }
    }
}
