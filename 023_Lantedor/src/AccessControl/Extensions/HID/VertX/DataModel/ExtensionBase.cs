// The base of the VertX drivers (the legacy driver of Lantedor.AccessControl.Extensions.HID.VertX and the
// secure one of Lantedor.AccessControl.Extensions.HID.VertX.Secure): what the data model and the
// configuration generators need of the driver of one unit, and the state the drivers share in the process.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Descriptor = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors.Descriptor;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    public abstract partial class ExtensionBase : DeviceExtensionBase
    {
        /// <summary>How a command to the unit is sent: waiting for its answer or not.</summary>
        public enum CallType
        {
            Blocking,
            NonBlocking,
            Synchronous,
            NonCascading,
        }

        /// <summary>Where dumped unit logs go: over the previous dump, or to a new time-stamped file.</summary>
        public enum DumpLogsStoreMethod
        {
            OverwriteFile,
            AddTimestampToFile,
        }

        /// <summary>Edge EVO firmware from which a REX no longer unlocks the door by itself.</summary>
        public static readonly Version RexDoesNotUnlockDoorMinVersion = new Version(3, 7);

        /// <summary>The state of every zone the VertX units of this process watch, by zone Guid.</summary>
        public static readonly IDictionary<Guid, object> ZoneStates = new ConcurrentDictionary<Guid, object>();

        /// <summary>Depth of the queue of alarms waiting for processing; null when the counter cannot be had.</summary>
        public static PerformanceCounter AlarmQueueDepthCounter { get; private set; }

        /// <summary>Called once when the host loads the plug-in.</summary>
        public static void OnHostLoad()
        {
        }

        /// <summary>Called once when the host shuts down: releases what OnHostLoad took.</summary>
        public static void OnHostShutdown()
        {
            AlarmQueueDepthCounter?.Dispose();
            AlarmQueueDepthCounter = null;
        }

        protected ExtensionBase(IDatastoreProxy proxy, IAccessControlDataModel dataModel, Descriptor descriptor,
            IOutPortOfExtensionEvents eventTarget, string creationSource)
            : base(proxy, dataModel, descriptor, eventTarget, creationSource)
        {
        }

        /// <summary>The result of an offline synchronisation of a VertX unit.</summary>
        public class VertXSuccessfulOfflineSynchronizationResult : SuccessfulOfflineSynchronizationResult
        {
            public int CredentialCount { get; set; }
            public List<KeyValuePair<string, int>> AvailableMemory { get; set; }
            public bool SaveDatabaseRequestFailed { get; set; }
            public List<string> Warnings { get; set; } = new List<string>();
        }
    }
}
