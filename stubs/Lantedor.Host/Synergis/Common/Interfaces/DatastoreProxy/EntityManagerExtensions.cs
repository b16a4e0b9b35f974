// Stand-in for the host platform's datastore workflow helpers: runs work on the entity manager's update thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public static class EntityManagerExtensions
    {
        /// <summary>Runs <paramref name="work"/> as an update work item and gives its result.</summary>
        public static Task<T> DoWorkItemAsync<T>(this IEntityManager entityManager, Func<T> work)
        {
            return Task.Run(() =>
            {
                T result = default(T);
                Exception failure = null;
                entityManager.QueueAndWaitUpdateWorkItem(() =>
                {
                    try { result = work(); }
                    catch (Exception e) { failure = e; }
                });
                if (failure != null)
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
                return result;
            });
        }

        /// <summary>Runs <paramref name="work"/> as an update work item.</summary>
        public static Task DoWorkItemAsync(this IEntityManager entityManager, Action work)
            => entityManager.DoWorkItemAsync<object>(() => { work(); return null; });

        /// <summary>Loads every entity of the query's types. The stand-in's entity managers hold every entity they
        /// know already, so there is nothing more to load.</summary>
        public static void ExecuteEntityQuery(this IEntityManager entityManager, EntityTypeQuery query)
        {
        }

        /// <summary>
        /// The entities below the given ones through their hierarchical children (all levels), of the given types,
        /// each once; the given entities and those in <paramref name="known"/> are left out.
        /// </summary>
        public static List<Guid> ExpandHierarchy(this IEntityManager entityManager, IList<Guid> entities, List<Guid> known, EntityType[] types)
        {
            var result = new List<Guid>();
            var seen = new HashSet<Guid>(entities.Concat(known));
            var pending = new Queue<Guid>(entities);
            while (pending.Count > 0)
            {
                var entity = entityManager.GetEntity<IBOEntity>(pending.Dequeue());
                foreach (var child in entity?.HierarchicalChildren ?? (IList<Guid>)new Guid[0])
                {
                    if (seen.Add(child))
                    {
                        pending.Enqueue(child);
                        var childEntity = entityManager.GetEntity<IBOEntity>(child);
                        if (childEntity != null && types.Contains(childEntity.Type))
                        {
                            result.Add(child);
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>A lookup that may query the directory when the entity is not cached; the stand-in proxy holds every entity, so it is a plain lookup.</summary>
        public static T GetEntity<T>(this IEntityManager entityManager, Guid entity, bool queryIfNotInCache) where T : class, IBOEntity
            => entityManager.GetEntity<T>(entity);

        /// <summary>Creates an entity of that type and name under a new id.</summary>
        public static T CreateEntity<T>(this IEntityManager manager, Lantedor.Synergis.Common.Enumerations.EntityType type, bool local, string name) where T : class, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOEntity
            => manager.CreateEntity<T>(type, local, name, System.Guid.NewGuid());
    }
}
