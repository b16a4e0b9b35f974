/*
 * Runs EventsDataSource behind the example host's datastore. CameraEvents serves as the report
 * manager: it records the query it receives and answers with the events fed to it. Each test
 * builds a correlation query for two cameras, runs QueryAsync, and checks either the datums
 * produced or the query passed on to the archiver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ArchiverCommonExample;
using Lantedor.Archiver.Common.Correlation;
using Lantedor.Correlation;
using Lantedor.Sentinel.Common.DataSet.Correlation;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Correlation;
using Xunit;

namespace Lantedor.Archiver.Common.Tests
{
    public class CorrelationTests
    {
        /// <summary>
        /// One role and two cameras shared by both tests; Source ties the data source to that role.
        /// </summary>
        private static readonly Guid s_role = Guid.NewGuid(), s_cameraA = Guid.NewGuid(), s_cameraB = Guid.NewGuid();

        /// <summary>The data source behind the example host's proxy, whose report manager answers with the fed events.</summary>
        private static (EventsDataSource, CameraEvents) Source()
        {
            var archiver = new CameraEvents();
            var source = new EventsDataSource();
            source.Initialize(new SMCUnitExample.Host.HostDatastore(s_role) { ReportManager = archiver }, s_role);
            return (source, archiver);
        }

        private static CorrelationDataSourceQuery Query(params CorrelationSearchParameter[] parameters)
        {
            // Both cameras are queried as Camera entities, so the filters below can only remove
            // from this set.
            var query = new CorrelationDataSourceQuery { QueryEntities = { [s_cameraA] = EntityType.Camera, [s_cameraB] = EntityType.Camera } };
            // Extra search parameters go into AdditionalParameters, where the data source reads
            // the event type and camera filters.
            parameters.ToList().ForEach(query.AdditionalParameters.Add);
            return query;
        }

        [Fact]
        public async Task A_query_for_an_offered_event_type_gives_the_archivers_matching_events_as_datums()
        {
            var (source, archiver) = Source();
            var time = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            // Camera A gets a motion event at 42 percent and camera B a door-forced event; only
            // the first matches the event type sent below.
            archiver.Feed(s_cameraA, time, EventType.MotionPercentagesOptimized, 42);
            archiver.Feed(s_cameraB, time, EventType.DoorForced, 0);

            // The host offers the event types the data source registered and sends the one picked back.
            var eventTypes = source.Registration.SupportedSearchParameters.Single(p => p.FieldName == EventsDataSource.Field_Query_EventTypes);
            // The offered types come as a comma-separated list; exactly one is offered, and that
            // value is sent back unchanged.
            var motion = eventTypes.AdditionalMetadata.Split(',').Single();
            var datums = new List<Datum>();
            await source.QueryAsync(Query(new CorrelationSearchParameter { FieldName = EventsDataSource.Field_Query_EventTypes, Value = motion }), datums.AddRange, CancellationToken.None);

            // The query reaches the archiver addressed to the data source's own role.
            Assert.Equal(new[] { s_role }, archiver.Query.TargetRoles);
            var datum = Assert.Single(datums);
            Assert.Equal(source.Registration.DataType, datum.DataType);
            Assert.Equal(s_role, datum.SourceRole);
            Assert.Equal(time, datum.TimestampUtc);
            // SourceId joins three parts with bars: the camera Guid in N format (32 hex digits, no
            // hyphens), the ticks padded to 19 digits, and the event type's numeric value.
            Assert.Equal(s_cameraA.ToString("N") + "|" + time.Ticks.ToString("D19") + "|" + (uint)EventType.MotionPercentagesOptimized, datum.SourceId);
            Assert.Equal(s_cameraA.ToString(), datum.AdditionalParameters["CameraId"]);
            // The motion value appears as 42% in Description and as the bare number in
            // MotionPercent.
            Assert.Equal("42%", datum.AdditionalParameters["Description"]);
            Assert.Equal("42", datum.AdditionalParameters["MotionPercent"]);
            Assert.Equal(datum.AdditionalParameters["EventName"], datum.AdditionalParameters["Title"]);
        }

        [Fact]
        public async Task A_camera_filter_narrows_the_queried_cameras_but_never_adds_one()
        {
            var (source, archiver) = Source();
            // Of the three entries only camera B is in the query; the unknown Guid is not added,
            // and the entry that is no Guid is skipped without failing.
            var filter = new CorrelationSearchParameter { FieldName = EventsDataSource.Field_Query_CameraId, Value = s_cameraB + "," + Guid.NewGuid() + ",not-a-guid" };

            // The datums are discarded; only the query the archiver received is checked.
            await source.QueryAsync(Query(filter), _ => { }, CancellationToken.None);

            Assert.Equal(new[] { s_cameraB }, archiver.Query.QueryEntities.Keys);
        }
    }
}
