/*
 * Checks that a batch of modified devices makes ExtensionInitiatedSynchronizationCues request one
 * offline synchronisation that covers every affected table. The datastore is mocked with an input
 * device followed by a card reader device whose access point is a reader. Every entity counts as
 * monitored and custom field changes are ignored, so only the device types decide the request. The
 * first requested type is captured and must combine the input and door tables, which shows that
 * the reader is not lost behind the input that precedes it.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Core.Interfaces;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.DeviceExtension.SMC;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Moq;
using Xunit;

namespace Lantedor.AccessControl.Extensions.SMC.Tests
{
    public class SynchronizationCuesTests
    {
        [Fact]
        public void A_reader_on_a_device_after_an_input_still_asks_for_the_door_table()
        {
            var entities = new Mock<IEntityManager>();
            // Registers a mock device of the given type with its access points and returns its new
            // id.
            Guid Device(DeviceType type, params Guid[] accessPoints)
            {
                var id = Guid.NewGuid();
                entities.Setup(m => m.GetEntity<IBODevice>(id)).Returns(Mock.Of<IBODevice>(d => d.DeviceType == type && d.AccessPoint == accessPoints.ToList()));
                return id;
            }
            var reader = Guid.NewGuid();
            entities.Setup(m => m.GetEntity<IBOAccessPoint>(reader)).Returns(Mock.Of<IBOAccessPoint>(a => a.AccessPointType == AccessPointType.Reader));
            // TrySetResult keeps the first requested type; any later request is ignored.
            var requested = new TaskCompletionSource<OfflineSynchronizationOperationType>();

            using (var cues = new ExtensionInitiatedSynchronizationCues(GlobalLogManager.GetClassLogger(typeof(SynchronizationCuesTests)), Mock.Of<IDatastoreProxy>(p => p.EntityManager == entities.Object),
                (reason, type) => { requested.TrySetResult(type); return Task.FromResult(0); }, Mock.Of<ICustomFieldToSynchronizePolicy>(),
                Mock.Of<ExtensionInitiatedSynchronizationCues.IMonitoredEntitiesStrategy>(s => s.IsMonitored(It.IsAny<EntityType>(), It.IsAny<Guid>()) == true),
                CancellationToken.None, null, Mock.Of<ITalrorixConfigurationProvider>(c => c.Current == new TalrorixConfig { IgnoreCustomFieldsChanges = true })))
            {
                // The input comes first in the batch, the reader second.
                cues.OnProxyEntityInvalidated(new EntityUpdatesGroupedBatch(new[] { Device(DeviceType.Input), Device(DeviceType.CardReader, reader) }
                    .Select(device => new EntityUpdateData(device, EntityType.Device, UpdateType.Modified, ValidFlags.Data1))));

                // The request may arrive after OnProxyEntityInvalidated returns, so the test waits
                // up to 5 s for it.
                Assert.True(requested.Task.Wait(5000));
                Assert.Equal(OfflineSynchronizationOperationType.InputTable | OfflineSynchronizationOperationType.DoorTable, requested.Task.Result);
            }
        }
    }
}
