/*
 * Defines the shared skeleton for pushing an access control unit's configuration, where subclasses
 * implement the public Run entry point and the abstract Do steps, each given the unit and, where
 * needed, a shared timer provider, task set or error list. The base supplies helpers those steps
 * share. Tracing and request queuing go to ProcessingRequests, and entity lookups go through the
 * datastore proxy. The rest resolve a unit's elevator, readers, reader modes, credentials and
 * elevator relays. Listeners subscribe to IsProcessing and are notified through FireProcessing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    public abstract class ProcessingBase
    {
        protected readonly IProcessingRequests ProcessingRequests;
        protected readonly OfflineSynchronizationInfo m_oSynchronizationInfo;
        protected readonly IDatastoreProxy m_oProxy;
        protected readonly bool m_useNewChangeDbCommands;
        protected readonly IAccessControlDataModel m_dataModel;
        /// <summary>
        /// Produces the resulting Model and hands back, through out parameters, the gateway tasks
        /// to restart and the EEPROM value updates; problems are added to the caller's errors
        /// collection.
        /// </summary>
        public abstract Model Run(bool previousSyncCompletedSuccessfully, DateTime requestTime, IBOAccessControlUnit boUnit, out ISet<GatewayTask> tasksToBeRestarted, out IEnumerable<EEPROMValueUpdate> lstValuesNewEEPROM, TimerProvider oTimerProvider, ICollection<string> errors);

        protected abstract void DoOverwriteReaders(IBOAccessControlUnit boUnit, out bool readersChanged);

        protected abstract Model DoFullCredentialsSync(DateTime requestTime, IBOAccessControlUnit boUnit, ISet<GatewayTask> tasksToBeRestarted, ICollection<string> errors,
            bool useNewChangeDbCommands);

        protected abstract void DoLockDown(IBOAccessControlUnit boUnit);

        protected abstract void DoAntipassback(IBOAccessControlUnit boUnit, ICollection<string> errors);

        protected abstract void DoInterlock(IBOAccessControlUnit boUnit);

        protected abstract void DoMaintenanceMode(IBOAccessControlUnit boUnit);

        /// <summary>
        /// The implementation reports through forceFullSynchronization whether optimizing must give
        /// way to a full synchronization.
        /// </summary>
        protected abstract void DoTryToOptimize(DateTime requestTime, bool useNewChangeDbCommands, out bool forceFullSynchronization);

        /// <summary>
        /// The operation type is passed by reference so the implementation can change which
        /// synchronization operation is requested.
        /// </summary>
        protected abstract void DoCardAndKeyPad(IBOAccessControlUnit boUnit, ref OfflineSynchronizationOperationType requested);

        protected abstract void DoIoLinking(IBOAccessControlUnit boUnit, TimerProvider oTimerProvider);

        protected abstract void DoDoorIoLinkerConfiguration(IBOAccessControlUnit boUnit, TimerProvider oTimerProvider);

        protected abstract void DoZoneIoLinkerConfiguration(TimerProvider oTimerProvider);

        protected abstract void DoSynchronizeEvent2ActionToUnit(TimerProvider oTimerProvider);

        protected abstract void DoElevators(IBOAccessControlUnit boUnit, ISet<GatewayTask> tasksToBeRestarted, List<EEPROMValueUpdate> newEEpromValues);

        protected abstract ReaderDescriptor MaybeConfigureCabinReader(IBOAccessPoint boCabinReader);

        protected abstract void SetOutputsMinimumTimeToZero(IBOAccessControlUnit boUnit, List<EEPROMValueUpdate> newEEpromValues, IBOElevator boElevator);

        protected abstract void ExemptAllCardholdersCredentials(Guid cardholderGuid);

        public event Action IsProcessing;

        protected void FireProcessing()
        {
            // Copying the delegate to a local first means an unsubscribe on another thread between
            // the null check and the call cannot cause a NullReferenceException.
            var handler = IsProcessing;
            handler?.Invoke();
        }

        protected void Trace(string message)
        {
            ProcessingRequests.Trace(message);
        }

        protected void Request(params Requests[] rs)
        {
            // Requests are queued one by one in argument order; calling with no arguments queues
            // nothing.
            foreach (var r in rs) ProcessingRequests.QueueRequest(r);
        }

        public static Guid GetUnitsElevatorId(IBOAccessControlUnit boUnit)
        {
            // A null unit, a null elevator list or an empty list all give Guid.Empty; otherwise
            // the first elevator's id is returned, so a unit with elevators A and B yields A.
            return boUnit == null || boUnit.Elevators == null ? Guid.Empty : boUnit.Elevators.FirstOrDefault();
        }

        protected bool SomeReadersCardAndPin(IBOAccessControlUnit boUnit)
        {
            // True as soon as one reader access point's device is in CardAndPin mode; a unit with
            // no reader access points gives false. Access point and device guids are resolved
            // through m_oProxy by BOEntityOfType.
            return
                boUnit.GetUnitAccessPoints()
                    .BOEntityOfType<IBOAccessPoint>(m_oProxy)
                    .Where(ap => ap.AccessPointType == AccessPointType.Reader)
                    .Select(ap => ap.Device)
                    .BOEntityOfType<IBODevice>(m_oProxy)
                    .Any(device => device.ReaderMode == DeviceReaderMode.CardAndPin);
        }

        protected IEnumerable<ICredential> GetAssociatedCredentials(Guid guidCardholder)
        {
            // As an iterator this runs only when enumerated; an empty guid or a cardholder not
            // found yields an empty sequence.
            if (!guidCardholder.Equals(Guid.Empty))
            {
                var boCardholder = m_oProxy.EntityManager.GetEntity<IBOCardholder>(guidCardholder);
                if (boCardholder != null)
                {
                    // Only deactivated credentials are skipped; every other access status is
                    // returned.
                    foreach (var boCredential in boCardholder.Credentials.BOEntityOfType<IBOCredential>(m_oProxy)
                        .Where(boCredential => boCredential.AccessStatus != AccessStatus.Deactivated)
                        .Select(boCred => boCred.Credential))
                    {
                        yield return boCredential;
                    }
                }
            }
        }

        protected IEnumerable<ReaderDescriptor> GetConfiguredReaders(IDatastoreProxy proxy, IBOAccessControlUnit boUnit, BoardType boardType)
        {
            // Uses the proxy argument rather than m_oProxy. Each existing reader device yields one
            // descriptor per access point that resolves to a Reader access point, carrying the
            // device's XmlData; a device with two such access points gives two descriptors.
            // Evaluation is deferred until enumeration.
            return boUnit
                .Devices
                .Select(dGuid => new {
                    dGuid, 
                    boDevice = proxy.EntityManager.GetEntity<IBODevice>(dGuid)
                })
                .Where(b => b.boDevice != null && b.boDevice.DeviceType == DeviceType.Reader)
                .SelectMany(b => b.boDevice.AccessPoint, (b, apGuid) => new {b, apGuid})
                .Select(b => new {b, boAP = proxy.EntityManager.GetEntity<IBOAccessPoint>(b.apGuid)})
                .Where(b => b.boAP != null && b.boAP.AccessPointType == AccessPointType.Reader)
                .Select(b => new {b, rd = new ReaderDescriptor { XmlData = b.b.b.boDevice.XmlData }})
                .Select(b => b.rd);
        }

        public static RelayInfo TranslateElevatorRelay(IBODevice boDevice)
        {
            if (boDevice != null)
            {
                // Looks in the device's XML data for the output configured with the ToggleOneSec
                // function.
                var outputDescriptor = DeviceExtensionManager.Instance.GetOutput((byte) OutputFunction.ToggleOneSec,
                    boDevice.XmlData) as OutputDescriptor;
                if (outputDescriptor != null)
                {
                    // The relay number is the function code plus one, so code 0 becomes relay 1; a
                    // null device or no matching output descriptor returns null.
                    return new ElevatorRelayInfo((uint) outputDescriptor.FunctionCode + 1,
                        outputDescriptor.InterfaceID);
                }
            }
            return null;
        }

        protected bool AllReadersCardAndPin(IBOAccessControlUnit boUnit)
        {
            // Despite its name, this flag records that any reader access point was seen, so a unit
            // without readers returns false rather than true.
            var oneReaderCardAndPinFound = false;
            foreach (var apGuid in boUnit.GetUnitAccessPoints())
            {
                var boAccessPoint = m_oProxy.EntityManager.GetEntity<IBOAccessPoint>(apGuid);
                if (boAccessPoint != null && boAccessPoint.AccessPointType == AccessPointType.Reader)
                {
                    oneReaderCardAndPinFound = true;
                    var boReader = m_oProxy.EntityManager.GetEntity<IBODevice>(boAccessPoint.Device);
                    // The first reader whose device is not in CardAndPin mode ends the check with
                    // false; readers whose device cannot be resolved are skipped but still count
                    // as seen.
                    if (boReader != null && boReader.ReaderMode != DeviceReaderMode.CardAndPin)
                        return false;
                }
            }
            return oneReaderCardAndPinFound;
        }
    }
}
