/*
 * Exercises three entity-browser pieces against fakes. A hierarchical view with no root items must
 * still raise Refreshing and Refreshed once each. The cardholder prefetch helper, reached by
 * reflection, must query each parent group only once, even when two groups name each other as
 * parent. The asynchronous virtual list must end its queued count with the provider's exception,
 * so its wait handle is signalled instead of staying unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Platform.Windows.Data.Tests;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Data.VirtualizingCollection;
using Xunit;

namespace Lantedor.Platform.Windows.Controls.Tests
{
    /// <summary>The entity browser's views: what they ask the server for and when they are done refreshing.</summary>
    public class EntityBrowserTests
    {
        /// <summary>
        /// Overrides root creation with an empty list, so a refresh has nothing to expand.
        /// </summary>
        private sealed class RootlessView : EntityBrowserHierarchicalView
        {
            protected override List<BrowserItem> CreateRootItems() => new List<BrowserItem>();
        }

        [Fact]
        public async Task AHierarchicalViewWithoutRootsEndsItsRefresh()
        {
            var view = new RootlessView();
            int refreshing = 0, refreshed = 0;
            view.Refreshing += (s, e) => refreshing++;
            view.Refreshed += (s, e) => refreshed++;

            await view.RefreshAsync(null, CancellationToken.None);

            // Comparing both counters as one tuple requires exactly one start event and one end
            // event.
            Assert.Equal((1, 1), (refreshing, refreshed));
        }

        [Fact]
        public async Task TheCardholderPrefetchAsksForEachParentGroupOnceEvenWhenGroupsAreEachOthersParents()
        {
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();
            // Builds a cardholder group whose Parents list holds the single given guid; used
            // below, first's parent is second and second's parent is first.
            IBOEntity GroupUnder(Guid parent) => Fake<IBOEntity>.Of((n, a) => n == "get_Type" ? EntityType.CardholderGroup
                : n == "get_Parents" ? new List<Guid> { parent } : null);
            var groups = new Dictionary<Guid, IBOEntity> { [first] = GroupUnder(second), [second] = GroupUnder(first) };

            // The source is cancelled from inside the fake once more than ten guids have been
            // asked for, so a walk that loops ends instead of running forever.
            using var cts = new CancellationTokenSource();
            var asked = new List<Guid>();
            var manager = Fake<IEntityManager>.Of((n, a) =>
            {
                if (n == "EntityQueryAsync")
                {
                    // Item1 of each QueryData entry is a requested guid; they are recorded in the
                    // order asked.
                    var ids = ((EntityGuidQuery)a[0]).QueryData.Select(d => d.Item1).ToList();
                    asked.AddRange(ids);
                    if (asked.Count > 10)
                        cts.Cancel(); // a walk that never ends is stopped here
                    // Every query reports success with the same guids it was given.
                    return Task.FromResult(new WFEntityQueryResult(true, ids));
                }
                // Only the two cyclic groups resolve; any other guid gets null.
                return n == "GetEntity" && a[0] is Guid id && groups.ContainsKey(id) ? groups[id] : null;
            });
            var proxy = Fake<IDatastoreProxy>.Of((n, a) => n == "get_EntityManager" ? manager : null);

            // The walk is the view's internal helper, which its PrefetchDependencies override calls.
            var prefetch = typeof(EntityBrowserCardholderView).Assembly.GetType("Lantedor.Platform.Windows.Controls.EntityBrowserCardholderViews").GetMethod("PrefetchDependencies");
            // Invoke with a null target calls the static method, passing the starting list holding
            // only the first group, the proxy, a null third argument and the token.
            await (Task)prefetch.Invoke(null, new object[] { new List<IBOEntity> { groups[first] }, proxy, null, cts.Token });

            // Walking from first gives its parent second, then second's parent first; the cycle
            // back to second is not queried again, so exactly these two guids in this order are
            // asked.
            Assert.Equal(new[] { second, first }, asked);
        }

        [Fact]
        public void TheVirtualListsQueuedWorkEndsWithTheFailureOfItsProvider()
        {
            // Every call on the provider throws, so any work the list queues fails.
            var provider = Fake<IItemsProvider<BrowserItem>>.Of((n, a) => throw new InvalidOperationException("offline"));
            var type = typeof(BrowserItem).Assembly.GetType("Lantedor.Platform.Windows.Controls.AsyncVirtualizingCollection");
            // The binding flags let Activator reach a non-public constructor; it receives the
            // provider and two further arguments.
            var list = (AsyncVirtualizingCollection<BrowserItem>)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { provider, 10, true }, null);

            // InvalidateCount returns the queued counting work as an AsyncResult.
            var counting = (AsyncResult)list.InvalidateCount();

            // WaitOne returns false if the handle is not signalled within five seconds.
            Assert.True(counting.AsyncWaitHandle.WaitOne(5000)); // it hung before
            // EndInvoke rethrows the provider's exception rather than returning a count.
            Assert.Throws<InvalidOperationException>(() => counting.EndInvoke());
            ((IDisposable)list).Dispose();
        }
    }
}
