using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Archiver.Common.Correlation;
using Lantedor.Correlation;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.DataSet.Correlation;
using Lantedor.Sentinel.Common.DataSet.ReportQuery;
using Lantedor.Sentinel.Common.DataSet.VideoEventDataSet;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Correlation;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Workflows;
using Xunit;

namespace Lantedor.Archiver.Common.Tests
{
    public class CorrelationTests
    {
        /// <summary>The Archiver behind the proxy: answers a camera event query with the fed events of its cameras and event types.</summary>
        private sealed class Archiver : IDatastoreProxy, IReportManager, IReportQueryResults, IReportQueryResult
        {
            public readonly VideoEventsDataTable Events = new VideoEventsDataTable();
            public CameraEventQuery Query;

            public void Feed(Guid camera, DateTime time, EventType type, int value)
            {
                var row = Events.NewVideoEventsRow();
                row.CameraGuid = camera;
                row.EventTime = time;
                row.EventType = (uint)type;
                row.MediaTypeGuid = StreamingType.Video;
                row.Value = value;
                Events.Rows.Add(row);
            }

            public Task<IReportQueryResults> QueryAsync(IReportQuery query, TimeSpan timeout, CancellationToken cancellation)
            {
                Query = (CameraEventQuery)query;
                return Task.FromResult<IReportQueryResults>(this);
            }

            public IList<IReportQueryResult> Results => new IReportQueryResult[] { this };

            public DataSet Result
            {
                get
                {
                    var answer = new VideoEventsDataTable();
                    foreach (VideoEventsRow row in Events.Rows)
                        if (Query.QueryEntities.ContainsKey(row.CameraGuid) && Query.Events.Contains((EventType)row.EventType))
                            answer.ImportRow(row);
                    var set = new DataSet();
                    set.Tables.Add(answer);
                    return set;
                }
            }

            public IReportManager ReportManager => this;
            public ILoginManager Login => null;
            public ISecurityManager SecurityManager => null;
            public ISecurityTokenManager SecurityTokenManager => null;
            public Lantedor.Platform.Interfaces.DatastoreProxy.Workflows.IWFFeatureFlag FeatureFlagManager => null;
            public Lantedor.Platform.Interfaces.Correlation.ICorrelationManager CorrelationManager => null;
            public ApplicationType ApplicationType => ApplicationType.Unknown;
            public Guid CurrentUserGuid => Guid.Empty;
            public bool IsAdministrator => false;
            public bool ObfuscateEntityNames => false;
            public bool IsInBackwardCompatibilityMode => false;
            public bool IsLoggedOn => false;
            public event EventHandler<LoggedOnEventArgs> LoggedOn { add { } remove { } }
            public event EventHandler<LoggedOffEventArgs> LoggedOff { add { } remove { } }
            public event EventHandler<LoggedOnEventArgs> BeforeLoggedOn { add { } remove { } }
            public IVisitorManager VisitorManager => null;
            public Guid ApplicationGuid => Guid.Empty;
            public IEntityManager EntityManager => null;
            public IFileCacheManager FileCacheManager => null;
            public IAlarmManager AlarmManager => null;
            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.IMacroManager MacroManager => throw new System.NotSupportedException();
            public IRequestManager RequestManager => null;
            public IEventManager EventManager => null;
            public IAuditTrailsManager AuditTrailsManager => null;
            public IActivityTrailsManager ActivityTrailsManager => null;
            public IWFCertificate WFCertificate => null;
            public event EventHandler<RoutableReceivedEventArgs> RoutableReceived { add { } remove { } }
            public event EventHandler<LoggingOffEventArgs> LoggingOff { add { } remove { } }
            public IList<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomField> GetRelatedCustomFields(EntityType entityType, bool includeInherited) => throw new NotImplementedException();
            public string ApplicationName => null;
            public IList<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.ICustomField> GetRelatedCustomFields(EntityTypeData entityTypeData, bool includeInherited) => throw new NotImplementedException();
            public ILicenseManager LicenseManager => null;
            public IIncidentManager IncidentManager => null;
            public event EventHandler<ReportQueryCompletedEventArgs> QueryCompleted { add { } remove { } }
            public event EventHandler<ReportQueryResultReceivedEventArgs> QueryResultReceived { add { } remove { } }
            public IAsyncResult BeginReportQuery(IReportQuery query) => throw new NotImplementedException();
            public IReportQueryResults EndReportQuery(IAsyncResult asyncResult) => throw new NotImplementedException();
            public int BeginReportQuery(IReportQuery query, TimeSpan timeout) => throw new NotSupportedException();
            public void CancelQuery(int messageId) => throw new NotSupportedException();
        }

        private static readonly Guid s_role = Guid.NewGuid(), s_cameraA = Guid.NewGuid(), s_cameraB = Guid.NewGuid();

        private static (EventsDataSource, Archiver) Source()
        {
            var archiver = new Archiver();
            var source = new EventsDataSource();
            source.Initialize(archiver, s_role);
            return (source, archiver);
        }

        private static CorrelationDataSourceQuery Query(params CorrelationSearchParameter[] parameters)
        {
            var query = new CorrelationDataSourceQuery { QueryEntities = { [s_cameraA] = EntityType.Camera, [s_cameraB] = EntityType.Camera } };
            parameters.ToList().ForEach(query.AdditionalParameters.Add);
            return query;
        }

        [Fact]
        public async Task A_query_for_an_offered_event_type_gives_the_archivers_matching_events_as_datums()
        {
            var (source, archiver) = Source();
            var time = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            archiver.Feed(s_cameraA, time, EventType.MotionPercentagesOptimized, 42);
            archiver.Feed(s_cameraB, time, EventType.DoorForced, 0);

            // The host offers the event types the data source registered and sends the one picked back.
            var eventTypes = source.Registration.SupportedSearchParameters.Single(p => p.FieldName == EventsDataSource.Field_Query_EventTypes);
            var motion = eventTypes.AdditionalMetadata.Split(',').Single();
            var datums = new List<Datum>();
            await source.QueryAsync(Query(new CorrelationSearchParameter { FieldName = EventsDataSource.Field_Query_EventTypes, Value = motion }), datums.AddRange, CancellationToken.None);

            Assert.Equal(new[] { s_role }, archiver.Query.TargetRoles);
            var datum = Assert.Single(datums);
            Assert.Equal(source.Registration.DataType, datum.DataType);
            Assert.Equal(s_role, datum.SourceRole);
            Assert.Equal(time, datum.TimestampUtc);
            Assert.Equal(s_cameraA.ToString("N") + "|" + time.Ticks.ToString("D19") + "|" + (uint)EventType.MotionPercentagesOptimized, datum.SourceId);
            Assert.Equal(s_cameraA.ToString(), datum.AdditionalParameters["CameraId"]);
            Assert.Equal("42%", datum.AdditionalParameters["Description"]);
            Assert.Equal("42", datum.AdditionalParameters["MotionPercent"]);
            Assert.Equal(datum.AdditionalParameters["EventName"], datum.AdditionalParameters["Title"]);
        }

        [Fact]
        public async Task A_camera_filter_narrows_the_queried_cameras_but_never_adds_one()
        {
            var (source, archiver) = Source();
            var filter = new CorrelationSearchParameter { FieldName = EventsDataSource.Field_Query_CameraId, Value = s_cameraB + "," + Guid.NewGuid() + ",not-a-guid" };

            await source.QueryAsync(Query(filter), _ => { }, CancellationToken.None);

            Assert.Equal(new[] { s_cameraB }, archiver.Query.QueryEntities.Keys);
        }
    }
}
