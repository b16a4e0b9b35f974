/*
 * Queries the datastore proxy for four entity types (camera, door, input and badge) as one
 * synchronization stage, and does not keep the result. TryCreate passes the negated
 * repository-scanner feature flag as the keep condition. The real stage therefore runs only while
 * that flag is off, and a no-op Skip stands in when it is on.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Common;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages
{
    public class BookKeeping : IStage
    {
        public SynchronizationStage Id => SynchronizationStage.BookKeeping;
        IDatastoreProxy Proxy { get; }

        BookKeeping(IDatastoreProxy proxy)
        {
            Proxy = proxy;
        }

        public static IStage TryCreate(IDatastoreProxy proxy)
        {
            return Skip.WrapIfNot(!AccessControlFeatureFlags.AccessManagerSynchronization.Instance.RepositoryScannersForTalrorixEnabled, new BookKeeping(proxy));
        }

        public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancel, Action<TimeSpan> keepalive)
        {
            var query = new Sentinel.Common.DataSet.EntityQuery.EntityTypeQuery();
            query.QueryTypeData.Add(EntityType.Camera);
            query.QueryTypeData.Add(EntityType.Door);
            query.QueryTypeData.Add(EntityType.Input);
            query.QueryTypeData.Add(EntityType.Badge);

            // Keepalive gets five minutes just before the query and again right after it, so the
            // caller hears from the stage on both sides of the datastore wait.
            keepalive(TimeSpan.FromMinutes(5));
            await Proxy.EntityManager.EntityQueryAsync(query);
            keepalive(TimeSpan.FromMinutes(5));
        }
    }
}
