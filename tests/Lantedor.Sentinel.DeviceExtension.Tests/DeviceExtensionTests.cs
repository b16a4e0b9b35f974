/*
 * Tests device extension support using a test descriptor, driver and collecting port. The tests
 * cover plugin descriptor discovery from a DLL, buffering and serial stamping of driver events,
 * the offline synchronisation workflow, and the flags an offline synchronisation info reports. The
 * scanner test writes the static GlobalDefinitions.PluginFolder and the connection test checks the
 * static DeviceExtensionBase.AccessManagerRole, so both values outlive the test that sets them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Enumerations;
using Xunit;
using Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo;

namespace Lantedor.Sentinel.DeviceExtension.Tests
{
    public class DeviceExtensionTests
    {
        /// <summary>
        /// A minimal sync item that carries only an operation type and no serialisation id; Clone
        /// keeps the type.
        /// </summary>
        private sealed class TypeOnlyInfo : OfflineSynchronizationInfoBase
        {
            public TypeOnlyInfo(OfflineSynchronizationOperationType type) : base(type, SerializationId.None) { }
            public override object Clone() => new TypeOnlyInfo(Type);
        }

        [Fact]
        public void Scanner_finds_the_plugin_descriptor_mapped_in_a_dll_of_the_folder()
        {
            // Points discovery at the folder of this test assembly, which holds the DLL named
            // below.
            GlobalDefinitions.PluginFolder = Path.GetDirectoryName(typeof(TestDescriptor).Assembly.Location);
            var scanner = new DiscoverDescriptorsFromFilesService(GlobalLogManager.GetClassLogger(typeof(DeviceExtensionTests)),
                "Lantedor.Sentinel.DeviceExtension.Tests.dll");

            // The test expects a descriptor to be found for 42 but none for 7.
            var plugin = scanner.TryGetPlugin(42);

            Assert.NotNull(plugin);
            Assert.Equal("Test", plugin.ExtensionDescriptor.ExtensionName);
            Assert.Null(scanner.TryGetPlugin(7));
        }

        [Fact]
        public async Task Connected_driver_holds_events_until_processing_starts_then_stamps_the_unit_serial()
        {
            var port = new CollectingPort();
            var descriptor = new TestDescriptor();
            var driver = new TestDriver(descriptor, port);
            var unit = Guid.NewGuid();
            var role = Guid.NewGuid();

            await driver.ConnectAsync(role, null, null, CancellationToken.None,
                new ExtensionConnectionParameters.WithExistingEntity { UnitGuid = unit }, true, false, false);
            // Raised before StartProcessingEvents, so the port must stay empty until processing
            // starts.
            driver.RaiseOfflineSynchronizationRequest(OfflineSynchronizationOperationType.Cardholder);
            // Changed after the event was raised but before it is delivered. The held event is
            // expected to carry SN-2, so the serial is stamped at delivery, not when the event is
            // raised.
            descriptor.SerialNumber = "SN-2";

            Assert.Empty(port.Events);
            Assert.Equal(unit, driver.UnitGuid);
            // Connecting is expected to store the role on the static base-class property.
            Assert.Equal(role, DeviceExtensionBase.AccessManagerRole);

            driver.StartProcessingEvents();
            driver.RaiseDisconnected("gone");
            // A second disconnection must not add a second UnitDisconnected event, so the port
            // ends with the held request plus one disconnection.
            driver.RaiseDisconnected("again");

            Assert.Equal(2, port.Events.Count);
            Assert.IsType<ExtensionEvent.OfflineSynchronizationRequested>(port.Events[0]);
            Assert.All(port.Events, e => Assert.Equal("SN-2", e.UnitSerial));
            Assert.Single(port.Events.OfType<ExtensionEvent.UnitDisconnected>());
        }

        [Fact]
        public async Task Offline_synchronisation_runs_the_workflow_and_fills_an_unset_expiration()
        {
            var driver = new TestDriver(new TestDescriptor(), new CollectingPort());
            var unit = Guid.NewGuid();
            var info = new OfflineSynchronizationInfo(
                new OfflineSynchronizationInfoCollection { new TypeOnlyInfo(OfflineSynchronizationOperationType.Schedule) }, unit);
            var keepAlives = 0;

            var result = await driver.OfflineSynchronizationAsync(Guid.NewGuid(), null, info, _ => keepAlives++, CancellationToken.None);

            // The info sets no expiration, so the result is expected to carry the driver's
            // OfflineSyncExpiration.
            Assert.Equal(driver.OfflineSyncExpiration, result.ExpirationUtc);
            Assert.Equal(unit, driver.UnitGuid);
            // The keep-alive callback is expected to be called twice during this workflow.
            Assert.Equal(2, keepAlives);
        }

        [Fact]
        public async Task Offline_synchronisation_wraps_a_failure_to_get_the_workflow()
        {
            var driver = new TestDriver(new TestDescriptor(), new CollectingPort())
            {
                Workflow = () => throw new TimeoutException("unit busy")
            };
            var info = new OfflineSynchronizationInfo(new OfflineSynchronizationInfoCollection(), Guid.NewGuid());

            // A failure while getting the workflow is expected to be wrapped in this exception,
            // with the original kept as InnerException.
            var ex = await Assert.ThrowsAsync<DeviceExtensionBase.UnableToAcquireSynchronizationRightsException>(
                () => driver.OfflineSynchronizationAsync(Guid.NewGuid(), null, info, _ => { }, CancellationToken.None));
            Assert.IsType<TimeoutException>(ex.InnerException);
        }

        [Fact]
        public void Sync_info_reports_the_union_of_its_types_and_the_credential_type_once_mutated()
        {
            var info = new OfflineSynchronizationInfo(new OfflineSynchronizationInfoCollection
            {
                new TypeOnlyInfo(OfflineSynchronizationOperationType.Schedule),
                new FastCredentialAccessStatusInfo(new System.Collections.Generic.List<Lantedor.Sentinel.Common.Interfaces.Credentials.ICredential>()),
            }, Guid.NewGuid());

            // The reported type is the bitwise union of the items' types.
            Assert.Equal(OfflineSynchronizationOperationType.Schedule | OfflineSynchronizationOperationType.FastCredentialAccessStatus,
                info.SynchronizationType);
            // The mutation adds Credentials to the reported flags and keeps the existing ones.
            info.ObsoleteForHidExtensionOnly_MutateToCredentialSynchronizationType();
            Assert.Equal(OfflineSynchronizationOperationType.Schedule | OfflineSynchronizationOperationType.FastCredentialAccessStatus
                | OfflineSynchronizationOperationType.Credentials, info.SynchronizationType);
        }
    }
}
