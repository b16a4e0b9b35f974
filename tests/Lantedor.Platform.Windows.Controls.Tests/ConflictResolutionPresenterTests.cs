/*
 * Checks that asking ConflictResolutionPresenter for local cardholders leaves out visitors. Fakes
 * built by Fake<T>.Of answer by member name. The entity manager fake records event subscriptions
 * and queues each page query with an id. The test then plays the datastore, raising
 * EntityQueryCompleted for each queued query until the queue is empty, so queries started while
 * handling earlier answers are served too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Platform.Windows.Data.Tests;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Xunit;

namespace Lantedor.Platform.Windows.Controls.Tests
{
    /// <summary>What the conflict resolution offers as local entities to merge imported ones into.</summary>
    public class ConflictResolutionPresenterTests
    {
        [Fact]
        public void VisitorsAreNotOfferedAsLocalCardholders()
        {
            Guid cardholder = Guid.NewGuid(), visitor = Guid.NewGuid();
            var handlers = new List<EventHandler<EntityQueryCompletedEventArgs>>();
            var queries = new Queue<(int Id, EntityPageQuery Query)>();
            // BeginEntityQuery returns count + 1, evaluated before the enqueue, which is the same
            // id as the one queued. GetEntity returns an entity fake that reports the requested
            // guid.
            var manager = Fake<IEntityManager>.Of((n, a) =>
                n == "add_EntityQueryCompleted" ? Do(() => handlers.Add((EventHandler<EntityQueryCompletedEventArgs>)a[0]))
                : n == "remove_EntityQueryCompleted" ? Do(() => handlers.Remove((EventHandler<EntityQueryCompletedEventArgs>)a[0]))
                : n == "BeginEntityQuery" && a[0] is EntityPageQuery query ? Do(() => queries.Enqueue((queries.Count + 1, query)), queries.Count + 1)
                : n == "GetEntity" && a[0] is Guid g ? Fake<IBOEntity>.Of((m, b) => m == "get_EntityGuid" ? (object)g : null)
                : null);
            List<IBOEntity> local = null;
            // The view fake keeps the list the presenter finally shows.
            var view = Fake<IConflictResolutionView>.Of((n, a) => n == "SetLocalEntities" ? Do(() => local = (List<IBOEntity>)a[0]) : null);
            var presenter = new ConflictResolutionPresenter(view, Fake<IDatastoreProxy>.Of((n, a) => n == "get_EntityManager" ? manager : null));

            presenter.GetLocalEntityList(EntityType.Cardholder);
            // The datastore answers each query in turn: visitors are cardholders too.
            while (queries.Count > 0)
            {
                var (id, query) = queries.Dequeue();
                // A CardholderPageQuery answers with the visitor alone. Any other query answers
                // with both entities minus its ExcludedGuids, so a cardholder-only result requires
                // the presenter to exclude the visitor it learned of.
                var found = query is CardholderPageQuery ? new List<Guid> { visitor } : new List<Guid> { cardholder, visitor }.Except(query.ExcludedGuids).ToList();
                // Handlers are copied first because a handler may unsubscribe while being called,
                // which would change the list under enumeration.
                foreach (var handler in handlers.ToList())
                    handler(manager, new EntityQueryCompletedEventArgs(id, true, found));
            }

            Assert.Equal(new[] { cardholder }, local.Select(e => e.EntityGuid));
        }

        /// <summary>
        /// Runs the side effect and returns the value, so a recording step fits inside a
        /// conditional expression.
        /// </summary>
        private static object Do(Action action, object result = null)
        {
            action();
            return result;
        }
    }
}
