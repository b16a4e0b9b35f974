// Stand-in for the host platform's datastore workflow helpers: runs work on the entity manager's update thread.
using System;
using System.Threading.Tasks;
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

        /// <summary>A lookup that may query the directory when the entity is not cached; the stand-in proxy holds every entity, so it is a plain lookup.</summary>
        public static T GetEntity<T>(this IEntityManager entityManager, Guid entity, bool queryIfNotInCache) where T : class, IBOEntity
            => entityManager.GetEntity<T>(entity);
    }
}
