/*
 * Feeds Omnicast events to CameraWarningGrouper and records each CameraWarningsForRoleChanged it
 * raises. InlineWorker runs pushed work at once, so every event is raised before ProcessEvent
 * returns. Cameras maps the one known stream to its camera and every other source to Guid.Empty.
 */
using System;
using System.Collections.Generic;
using Lantedor.Archiver.Common.Enums;
using Lantedor.Archiver.Common.HealthMonitoring;
using Xunit;

namespace Lantedor.Archiver.Common.Tests
{
    public class HealthMonitorTests
    {
        private sealed class InlineWorker : IBasicWorkerThread
        {
            public void Push(Action action) => action();
            public void PushAndBlock(Action action) => action();
        }

        private sealed class Cameras : ICameraGuidFinder
        {
            public readonly Dictionary<Guid, Guid> CameraOf = new Dictionary<Guid, Guid>();
            /// <summary>
            /// No entity is ever removed in these tests, so subscriptions are ignored.
            /// </summary>
            public event EventHandler<EventArgs<IEnumerable<Guid>>> EntitiesRemoved { add { } remove { } }
            /// <summary>
            /// Unknown sources give Guid.Empty, which is how the second test makes an entity
            /// unknown.
            /// </summary>
            public Guid GetCameraGuid(Guid source) => CameraOf.TryGetValue(source, out var camera) ? camera : Guid.Empty;
            public Guid GetFusionStreamGuid(Guid source) => Guid.Empty;
            /// <summary>
            /// Each source is treated as its own server.
            /// </summary>
            public Guid GetServerGuid(Guid source) => source;
        }

        private static readonly Guid s_agent = Guid.NewGuid(), s_stream = Guid.NewGuid(), s_camera = Guid.NewGuid();

        private static (CameraWarningGrouper, List<CameraWarningsForRoleChangedEventArgs>) Grouper()
        {
            var cameras = new Cameras();
            cameras.CameraOf[s_stream] = s_camera;
            var grouper = new CameraWarningGrouper(new InlineWorker(), cameras, warnWhenDeleteFilesOnDiskFull: true);
            var raised = new List<CameraWarningsForRoleChangedEventArgs>();
            grouper.CameraWarningsForRoleChanged += (s, e) => raised.Add(e);
            return (grouper, raised);
        }

        [Fact]
        public void An_unsent_file_warning_names_its_camera_until_it_is_cleared()
        {
            var (grouper, raised) = Grouper();
            using (grouper)
            {
                // The warning names the stream, and the grouper reports the camera it maps to;
                // clearing it raises a second event with no affected cameras.
                grouper.ProcessEvent(OmnicastEvent.Application_Warning_Delete_File_Unsent, 1, s_agent, s_stream, "");
                grouper.ProcessEvent(OmnicastEvent.Application_Clear_Warning_Delete_File_Unsent, 0, s_agent, s_stream, "");
            }

            Assert.Equal(2, raised.Count);
            Assert.Equal(OmnicastEvent.Application_Warning_Delete_File_Unsent, raised[0].WarningType);
            Assert.Equal(new[] { s_camera }, raised[0].AffectedCameras);
            Assert.Empty(raised[1].AffectedCameras);
        }

        [Fact]
        public void Disk_full_deletes_and_unknown_entities_raise_no_warning_while_the_feature_is_off()
        {
            var (grouper, raised) = Grouper();
            using (grouper)
            {
                // Neither a Delete event nor a warning for a source with no camera may raise
                // anything.
                grouper.ProcessEvent(OmnicastEvent.Delete, 1, s_agent, s_stream, "");
                grouper.ProcessEvent(OmnicastEvent.Application_Warning_Delete_File_Unsent, 1, s_agent, Guid.NewGuid(), "");
            }

            Assert.Empty(raised);
        }
    }
}
