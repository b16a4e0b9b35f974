/*
 * Supplies a minimal device-extension plug-in for tests: a descriptor, a port that records what is
 * sent to the host, and a driver that answers every abstract member of DeviceExtensionBase with a
 * fixed or empty result. A test builds a TestDescriptor and a CollectingPort and passes both to
 * TestDriver. It then reads CollectingPort.Events to see what the base class sent out. The only
 * behaviour a test can change is the Workflow hook, which replaces the offline synchronization
 * workflow lookup.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Reflection;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.Tests;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

// This test assembly is itself a plug-in: the scanner finds this mapping in its DLL.
[assembly: AssemblyLevelMapping(typeof(IDeviceExtensionDescriptor), typeof(TestDescriptor))]

namespace Lantedor.Sentinel.DeviceExtension.Tests
{
    public class TestDescriptor : IDeviceExtensionDescriptor
    {
        public byte ExtensionType => 42;
        public string ExtensionName => "Test";
        public string SerialNumber { get; set; } = "SN-1";
        /// <summary>
        /// The physical address is the serial number itself, so setting SerialNumber changes both
        /// values the host reads.
        /// </summary>
        public string PhysicalAddress => SerialNumber;
        public byte ExtensionSubType { get; set; }
        public string FirmwareVersion { get; set; }
        public bool IsDHCP { get; set; }
        public int DiscoveryPort { get; set; }
        public bool MixedMode { get; set; }
        public string XmlData { get; set; }
        /// <summary>
        /// Building a device from XML is not supported here; every call throws
        /// NotSupportedException.
        /// </summary>
        public IDevice BuildDeviceFromXml(string xml, Type deviceType) => throw new NotSupportedException();
    }

    /// <summary>Collects what the extension hands to the host.</summary>
    public class CollectingPort : IOutPortOfExtensionEvents
    {
        /// <summary>
        /// Both enqueue paths append to this one list in call order, so synchronous and
        /// asynchronous events appear interleaved as they arrived.
        /// </summary>
        public readonly List<ExtensionEvent> Events = new List<ExtensionEvent>();
        public void Enqueue(ExtensionEvent m) => Events.Add(m);
        /// <summary>
        /// Returns an already completed task, so an awaiting caller continues at once and the event
        /// is already in the list.
        /// </summary>
        public Task EnqueueAsync(ExtensionEvent m) { Events.Add(m); return Task.FromResult(0); }
    }

    /// <summary>The smallest driver: only what DeviceExtensionBase leaves abstract.</summary>
    public class TestDriver : DeviceExtensionBase
    {
        private readonly TestDescriptor m_descriptor;

        /// <summary>
        /// Each driver gets a fresh Guid, its own license-free data model and the name "test". The
        /// descriptor is also kept here because DeviceExtensionDescriptor must return it.
        /// </summary>
        public TestDriver(TestDescriptor descriptor, IOutPortOfExtensionEvents port)
            : base(Guid.NewGuid(), new DataModel(), descriptor, port, "test")
        {
            m_descriptor = descriptor;
        }

        /// <summary>
        /// When set, the task this returns is what the base class receives as the synchronization
        /// workflow. When null, the base implementation decides.
        /// </summary>
        public Func<Task<IOfflineSynchronizationWorkflow>> Workflow { get; set; }

        protected override Task<IOfflineSynchronizationWorkflow> TryGetSynchronizationWorkflow(Guid Id, IDatastoreProxy proxy,
            IOfflineSynchronizationInfo info, CancellationToken cancellationToken)
            => Workflow != null ? Workflow() : base.TryGetSynchronizationWorkflow(Id, proxy, info, cancellationToken);

        /// <summary>
        /// Data model that licenses nothing: IsLicensed reports false with a count of 0 for every
        /// item. The Updates event discards its subscribers, so it never fires, and no cardholder
        /// group is ever found.
        /// </summary>
        private class DataModel : Lantedor.AccessControl.Extensions.Interfaces.IAccessControlDataModel
        {
            public bool IsLicensed(Lantedor.Synergis.Common.Enumerations.ExtensionLicenseItemType item, out int count)
            {
                count = 0;
                return false;
            }

            public event Action<Lantedor.AccessControl.Core.Interfaces.EntityUpdatesGroupedBatch> Updates { add { } remove { } }

            public Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOCardholderGroup GetCardholderGroup(Guid cardholderGroup) => null;
        }

        public override IUnitConnectionInfo ConnectionInfo => null;
        public override IDeviceExtensionDescriptor DeviceExtensionDescriptor => m_descriptor;
        /// <summary>
        /// A fixed UTC instant, so any expiration check against it does not depend on when the test
        /// runs.
        /// </summary>
        public override DateTime OfflineSyncExpiration => new DateTime(2030, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// This and the remaining overrides succeed at once with default results, null extensions
        /// or no action, so base-class code that calls them never waits or fails.
        /// </summary>
        public override Task<bool> ApplySettingsAsync(IUnitConnectionInfo connectionInfo, string strXmlData, CancellationToken cancellationToken) => Task.FromResult(true);
        public override Task ClearOfflineLogsAsync(CancellationToken cancellation) => Task.FromResult(0);
        public override Task DisableEngineeringLogsAsync() => Task.FromResult(0);
        public override Task<OfflineLogsDownloadResult> DownloadOfflineLogsAsync(CancellationToken cancel, OfflineLogsHint offlineLogsHint) => Task.FromResult(new OfflineLogsDownloadResult());
        public override Task<int> EnableEngineeringLogsAsync(int durationInDays) => Task.FromResult(0);
        public override Task<ExtensionHardwareInventory> GetHardwareInventoryAsync(CancellationToken token) => Task.FromResult(new ExtensionHardwareInventory());
        public override IInputExtension GetInputExtension(IInput oInputDesc) => null;
        public override IOutputExtension GetOutputExtension(IOutput oOutputDesc) => null;
        public override IReaderExtension GetReaderExtension(IReader oReaderDesc) => null;
        public override void UpdateInputDescriptor(string szUniqueID, string szXml) { }
        public override void UpdateOutputDescriptor(string szUniqueID, string szXml) { }
    }
}
