// Stand-in for the host platform's entity lookup that may query the directory when the entity is not cached; the stand-in proxy holds every entity, so it is a plain lookup.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public static class EntityManagerExtensions
    {
        public static T GetEntity<T>(this IEntityManager entityManager, Guid entity, bool queryIfNotInCache) where T : class, IBOEntity
            => entityManager.GetEntity<T>(entity);
    }
}
