/*
 * Supplies default behavior for a device extension's runtime operations: connecting, offline
 * synchronization, raising events, and firmware and unit commands, most of which subclasses
 * override. ConnectAsync records the access manager role, the progress report and, for an existing
 * entity, the unit id, then returns a null result. OfflineSynchronizationAsync asks
 * TryGetSynchronizationWorkflow for a workflow, runs it and fills in a missing expiration. Events
 * raised here all go through EventTarget and stay buffered until StartProcessingEvents flushes
 * them.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Common.Tools;
using Lantedor.AccessControl.Extensions;
using Lantedor.Diagnostics.Logging;
using Lantedor.Platform.Common.Define;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.DeviceExtension
{
    public abstract partial class DeviceExtensionBase
    {
        /// <summary>
        /// Batch acknowledgements and failures are ignored unless a subclass overrides these
        /// methods.
        /// </summary>
        public virtual void AcknowledgeMessageBatch(Guid idBatch)
        {
        }

        public virtual void FailMessageBatch(Guid idBatch, string reason)
        {
        }

        public virtual Task<ExtensionConnectionResult> ConnectAsync(
            Guid roleAccessManager,
            System.Net.IPAddress oLocalBindAddress,
            ICreationProgressReport progressReport,
            CancellationToken cancellationToken,
            ExtensionConnectionParameters parameters,
            bool userInitiated,
            bool autoDiscoveryInitiated,
            bool allowTakeover)
        {
            // The static AccessManagerRole assignment below affects every instance, not just this
            // one.
            m_creationProgressReport = progressReport;

            AccessManagerRole = roleAccessManager;

            // Only connections tied to an existing entity set UnitGuid here; other connections
            // leave it as it is.
            if (parameters is ExtensionConnectionParameters.WithExistingEntity existing)
            {
                IsExistingUnit(existing.UnitGuid);
            }

            // The base returns a completed task with a null result; subclasses that talk to
            // hardware override this.
            return Task.FromResult<ExtensionConnectionResult>(null);
        }

        /// <summary>
        /// Do an action on the current unit
        /// </summary>
        public virtual Task DoAction(string strXmlAction)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Collects the three virtual special-input properties, which stay Undefined unless
        /// overridden.
        /// </summary>
        public Task<SpecialInputsState> GetSpecialInputStates()
        {
            return Task.FromResult(new SpecialInputsState
            {
                AcFail = AcFail,
                BatteryFail = BatteryFail,
                Tamper = HardwareTamper
            });
        }

        public virtual UnitHealthReport GetUnitHealthReport()
        {
            return null;
        }

        public void IsExistingUnit(Guid g)
        {
            UnitGuid = g;
        }

        public async Task<SuccessfulOfflineSynchronizationResult> OfflineSynchronizationAsync(
            Guid Id,
            Lantedor.Synergis.Common.Interfaces.DatastoreProxy
                .IDatastoreProxy proxy,
            IOfflineSynchronizationInfo oInfo,
            Action<TimeSpan> keepAlive,
            CancellationToken cancellationToken)
        {
            // UnitGuid is taken from the info before the disposal check, so it is updated even
            // when synchronization is skipped.
            UnitGuid = oInfo.UnitGuid;

            // A disposed extension reports a default success result without running any workflow.
            if (Disposed)
            {
                return new SuccessfulOfflineSynchronizationResult();
            }

            // Asks the caller for five minutes before acquiring the workflow, since acquisition
            // may itself take time.
            keepAlive(TimeSpan.FromMinutes(5));

            IOfflineSynchronizationWorkflow workflow;
            // Only errors during acquisition are wrapped; exceptions from workflow.Run propagate
            // unchanged.
            try
            {
                workflow =
                    await TryGetSynchronizationWorkflow(Id, proxy, oInfo,
                        cancellationToken);
            }
            catch (Exception ex)
            {
                throw new UnableToAcquireSynchronizationRightsException(
                    "Extension failed acquiring offline synchronization rights",
                    ex);
            }

            var result = await workflow.Run(keepAlive, cancellationToken);
            // An unset expiration, the DateTime default, is replaced by the extension's
            // OfflineSyncExpiration.
            if (result.ExpirationUtc == default(DateTime))
                result.ExpirationUtc = OfflineSyncExpiration;
            return result;
        }

        public virtual void RaiseDisconnected(string details)
        {
            // UnitDisconnected is enqueued only when the swap on m_hasDisconnected succeeds. A
            // repeated call raises no event and goes to the developer attention hook instead.
            if (m_hasDisconnected.CompareAndSwap(true, false))
                EventTarget.Enqueue(new ExtensionEvent.UnitDisconnected
                {
                    DisconnectionMessage = details,
                    TimestampUtc = DateTime.UtcNow
                });
            else
                Developer.RaiseAttentionWithContext(this, "Extra disconnect!");
        }

        public void RaiseOfflineSynchronizationRequest(
            OfflineSynchronizationOperationType type)
        {
            EventTarget.Enqueue(new ExtensionEvent.OfflineSynchronizationRequested
                { Type = type, TimestampUtc = DateTime.UtcNow });
        }

        /// <summary>
        /// While events are buffered, the returned task is already complete; after
        /// StartProcessingEvents it is the downstream port's task.
        /// </summary>
        public Task RaiseOfflineSynchronizationRequestAsync(
            OfflineSynchronizationOperationType type)
        {
            return EventTarget.EnqueueAsync(
                new ExtensionEvent.OfflineSynchronizationRequested
                    { Type = type, TimestampUtc = DateTime.UtcNow });
        }

        /// <summary>
        /// Rename the device in the hardware
        /// </summary>
        public virtual Task<bool> Rename(string strNewName)
        {
            return Task.FromResult(true);
        }

        public virtual void ResetUnit()
        {
        }

        public virtual void SaveDeviceState(DateTime timestamp,
            ICredential credential)
        {
        }

        /// <summary>
        /// Change the port used to discover units
        /// </summary>
        public virtual Task<bool> SetDiscoveryPortAsync(int nNewDiscoveryPort)
        {
            // Changing the discovery port is not supported by default, so false is returned.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Returns null unless a subclass builds specialized info from the triggering actions.
        /// </summary>
        public virtual SpecializedOfflineSynchronizationInfo
            SpecializeOfflineSynchronizationInfo(
                System.Collections.Generic.IEnumerable<
                    Lantedor.Synergis.Routables.Actions
                        .TriggerOfflineSynchronizationAction> actions)
        {
            return null;
        }

        /// <summary>
        /// Until this runs, every event enqueued through EventTarget is held in memory. This call
        /// forwards the held events in order and then lets later events pass straight through.
        /// </summary>
        public virtual void StartProcessingEvents()
        {
            (EventTarget as EventTarget.BufferMessages)
                ?.FlushAndSwitchToPassThrough();
        }

        /// <summary>
        /// Firmware operations report failure with no error details unless a subclass overrides
        /// them.
        /// </summary>
        public virtual Task<FirmwareUpgradeResult> TestValidFirmwareUpgrade(
            string originalFileName)
        {
            return Task.FromResult(new FirmwareUpgradeResult
            {
                Success = false,
                ErrorMessage = UpgradeErrorDetails.None
            });
        }

        public void ThrowCustomEvent(string eventName, DateTime timestamp,
            string message = "")
        {
            // Uses the extension's ApplicationGuid as the source entity.
            ThrowEntityCustomEvent(eventName, ApplicationGuid, timestamp,
                message);
        }

        public void ThrowEntityCustomEvent(string eventName, Guid sourceEntity,
            DateTime timestamp, string message = "")
        {
            OnCustomEvent(eventName, sourceEntity, timestamp, message);
        }

        public virtual Task<FirmwareUpgradeResult> UpgradeFirmwareAsync(
            Stream package,
            string originalFileName,
            bool upgradeDownstreamDevices)
        {
            return Task.FromResult(new FirmwareUpgradeResult
            {
                Success = false,
                ErrorMessage = UpgradeErrorDetails.None
            });
        }

        public virtual Task<FirmwareUpgradeResult> UpgradeInterfaceFirmwareAsync(
            Stream package,
            System.Collections.Generic.List<string> interfaceUniqueIds)
        {
            return Task.FromResult(new FirmwareUpgradeResult
            {
                Success = false,
                ErrorMessage = UpgradeErrorDetails.None
            });
        }
    }
}
