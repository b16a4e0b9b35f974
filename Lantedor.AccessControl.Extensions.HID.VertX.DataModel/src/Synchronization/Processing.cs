/*
 * Runs one offline synchronization pass for an access-control unit. Run takes the requested
 * operation flags and applies each matching section to the configuration manager's reader,
 * schedule, IO-linker, elevator, access-group and database configurations, in a fixed order. It
 * queues controller requests and gateway tasks to restart along the way. The readers section
 * always runs first, and a change there also triggers the elevator, IO-linking, card-and-keypad
 * and antipassback sections. Between sections, the processing event is raised and the keep-alive
 * callback is renewed. Run returns the access-group model only when a full credential sync was
 * done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor;
using Lantedor.AccessControl.Extensions;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using static Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations.ScheduleDescriptions;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows;
using Lantedor.AccessControl.Extensions.HID.VertX.Secure.Synchronization;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo;
using Reader = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations.Readers.Reader;
using AccessGroupComputation = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;

namespace Synchronization
{
    /// <summary>
    /// Holds the collaborators passed to the constructor and keeps no other state, so each Run call
    /// works only through those shared objects and its own locals.
    /// </summary>
    public class Processing
    {
        /// <summary>
        /// Raised between synchronization sections so a listener can tell that processing is still
        /// advancing.
        /// </summary>
        public event Action IsProcessing;
        /// <summary>
        /// Keep-alive callback from the constructor; it must not be null, because IamAlive invokes
        /// it directly and Run calls IamAlive before anything else.
        /// </summary>
        private Action<TimeSpan> KeepAlive = default!;
        

        /// <summary>
        /// Renews the keep-alive with a fixed five-minute window on every call, so no single
        /// stretch of work between calls should run longer than that.
        /// </summary>
        private void IamAlive()
        {
            KeepAlive(TimeSpan.FromMinutes(5.0));
        }

        /// <summary>
        /// Raises the processing event first and then renews the keep-alive, so each section
        /// boundary in Run both notifies listeners and extends the window.
        /// </summary>
        private void FireProcessing()
        {
            IsProcessing?.Invoke();
            IamAlive();
        }

        /// <summary>
        /// Routes trace messages through the processing-request sink rather than a logger of its
        /// own.
        /// </summary>
        private void Trace(string message)
        {
            ProcessingRequests!.Trace(message);
        }

        /// <summary>
        /// Queues each request in argument order; calling it with no arguments queues nothing.
        /// </summary>
        private void Request(params Requests[] rs)
        {
            foreach (var i in rs)
            {
                ProcessingRequests!.QueueRequest(i);
            }
        }

        /// <summary>
        /// Receives both traces and queued requests; every section that talks to the controller
        /// goes through it.
        /// </summary>
        private readonly IProcessingRequests ProcessingRequests = default!;
        private readonly OfflineSynchronizationInfo m_oSynchronizationInfo = default!;
        private readonly ConfigurationManagerBase m_oConfigManager = default!;
        private readonly IDatastoreProxy m_oProxy = default!;
        private readonly ExtensionBase m_oExtension = default!;
        /// <summary>
        /// Caller's preference for the new change-database commands; Run still turns it off for a
        /// lockdown-reset-only sync.
        /// </summary>
        private readonly bool m_useNewChangeDbCommands;
        private readonly IAccessControlDataModel m_dataModel = default!;

        /// <summary>
        /// Only stores its arguments; none of them are checked for null here, so a null value fails
        /// at its first use.
        /// </summary>
        public Processing(ConfigurationManagerBase mOConfigManager,
            ExtensionBase mOExtension,
            IDatastoreProxy mOProxy,
            OfflineSynchronizationInfo
                mOSynchronizationInfo,
            bool mUseNewChangeDbCommands,
            IProcessingRequests processingRequests,
            IAccessControlDataModel dataModel,
            Action<TimeSpan> keepAlive)
        {
            m_dataModel = dataModel;

            m_oConfigManager = mOConfigManager;
            m_oExtension = mOExtension;
            m_oProxy = mOProxy;
            m_oSynchronizationInfo = mOSynchronizationInfo;
            m_useNewChangeDbCommands = mUseNewChangeDbCommands;
            KeepAlive = keepAlive;

            
            ProcessingRequests = processingRequests;
        }

        /// <summary>
        /// Steps run in a fixed order: readers, elevators, IO linking, card and keypad,
        /// antipassback exemption, optimizer, full credentials, maintenance mode, interlock,
        /// antipassback, lockdown. Later steps read reader configuration written by earlier ones.
        /// Returns null unless a full credential sync ran. The EEPROM updates handed back are only
        /// collected here; they are not written to the device.
        /// </summary>
        public AccessGroupComputation.Model? Run(bool previousSyncCompletedSuccessfully, DateTime requestTime, IBOAccessControlUnit? boUnit,
            out ISet<GatewayTask> tasksToBeRestarted,
            out IEnumerable<EEPROMValueUpdate>
                lstValuesNewEEPROM,
            TimerProvider oTimerProvider, ICollection<string> errors)
        {
            IamAlive();
            var newEEPROMValues = new List<EEPROMValueUpdate>();
            // The restart set is built on a filename supplied by the configuration manager, and
            // every section that needs a gateway task restarted adds to this one set.
            tasksToBeRestarted = new PersistentHashSet<GatewayTask>(m_oConfigManager.PersistedTasksToRestartFilename);

            var syncRequested = m_oSynchronizationInfo.SynchronizationType;

            // Compared with equality, not HasFlag, so only a request for exactly All clears the
            // readers; the overwrite below then starts from an empty reader list.
            if (syncRequested == OfflineSynchronizationOperationType.All)
            {
                Trace("Offline synchronization: All, clearing readers");
                m_oConfigManager.ReadersConfig.Clear();
            }
            else if (syncRequested.HasFlag(OfflineSynchronizationOperationType.Device))
            {
                Trace("Offline synchronization: Device");

                // For a device sync, the readers are cleared only when at least one changed entity
                // is a reader that belongs to this extension (see IsReader); changes to other
                // devices keep the current reader list.
                if (m_oSynchronizationInfo.OfflineSynchronizationInfos[OfflineSynchronizationOperationType.Device]
                    .OfType<EntityChangedSynchronizationInfo>()
                    .Select(syncInfo => syncInfo)
                    .Any(entityChangedSyncInfo => IsReader(entityChangedSyncInfo.EntityGuid)))
                {
                    m_oConfigManager.ReadersConfig.Clear();
                }
            }

            IamAlive();

            // Must run before the dependent sections, because readersChanged decides whether those
            // sections run even when their own flag was not requested.
            DoOverwriteReaders(boUnit, out var readersChanged, tasksToBeRestarted);
            FireProcessing();
            if (readersChanged ||
                syncRequested.HasFlag(OfflineSynchronizationOperationType.Elevator))
            {
                DoElevators(boUnit, tasksToBeRestarted, newEEPROMValues);
            }

            FireProcessing();
            if (readersChanged || syncRequested.HasFlag(OfflineSynchronizationOperationType.IOLinking))
            {
                DoIoLinking(boUnit, oTimerProvider);
            }

            FireProcessing();
            if (readersChanged || syncRequested.HasFlag(OfflineSynchronizationOperationType.CardAndKeyPad))
            {
                DoCardAndKeyPad(boUnit, ref syncRequested);
            }

            FireProcessing();
            // Resets controller-side status for every associated credential of each exempted
            // cardholder; this section does not depend on readersChanged.
            if (syncRequested.HasFlag(OfflineSynchronizationOperationType.CardholderAntipassbackExemption))
            {
                Trace("Offline synchronization: Antipassback exemption");
                foreach (var info in m_oSynchronizationInfo
                             .OfflineSynchronizationInfos[
                                 OfflineSynchronizationOperationType.CardholderAntipassbackExemption]
                             .OfType<AntipassbackExemptionInfo>())
                {
                    ExemptAllCardholdersCredentials(info.CardholderGuid);
                }
            }

            IamAlive();
            // Example: with new commands enabled and a sync type of exactly LockdownReset, the
            // value is false, so neither the optimizer nor the full sync uses the new commands.
            var useNewChangeDbCommands = m_useNewChangeDbCommands &&
                                         !(m_oSynchronizationInfo.SynchronizationType ==
                                           OfflineSynchronizationOperationType.LockdownReset);
            // After a failed previous sync the optimizer is skipped and a full credential sync is
            // forced; otherwise the optimizer may still force one through its out flag.
            var forceFullSynchronization = !previousSyncCompletedSuccessfully;
            if (!forceFullSynchronization)
            {
                // Execute the JIT optimizer
                DoTryToOptimize(requestTime, useNewChangeDbCommands, out forceFullSynchronization);
                FireProcessing();
            }

            // The model exists only on the full-sync path, which is why the return type is
            // nullable.
            var model = forceFullSynchronization ||
                        syncRequested.HasFlag(OfflineSynchronizationOperationType.FullCredential)
                ? DoFullCredentialsSync(requestTime, boUnit, tasksToBeRestarted, errors, useNewChangeDbCommands)
                : null;

            FireProcessing();
            if (syncRequested.HasFlag(OfflineSynchronizationOperationType.MaintenanceMode))
            {
                DoMaintenanceMode(boUnit);
            }

            FireProcessing();
            if (syncRequested.HasFlag(OfflineSynchronizationOperationType.Interlock))
            {
                DoInterlock(boUnit);
            }

            FireProcessing();
            if (readersChanged ||
                syncRequested.HasFlag(OfflineSynchronizationOperationType.Antipassback))
            {
                DoAntipassback(boUnit, errors);
            }

            FireProcessing();
            if (syncRequested.HasFlag(OfflineSynchronizationOperationType.LockdownReset))
            {
                DoLockDown(boUnit, tasksToBeRestarted);
            }

            FireProcessing();
            // Stays empty unless the elevator section found an elevator with free access on normal
            // output.
            lstValuesNewEEPROM = newEEPROMValues;
            return model;
        }

        /// <summary>
        /// Returns false when the entity is missing or is not a reader device. Otherwise it builds
        /// a reader descriptor from the device XML and looks for a reader extension with the same
        /// UniqueID.
        /// </summary>
        private bool IsReader(Guid entityGuid)
        {
            var boDevice = m_oProxy?.EntityManager?.GetEntity<IBODevice>(entityGuid);

            if (boDevice == null || boDevice.DeviceType != DeviceType.Reader)
            {
                return false;
            }

            var rDesc = new ReaderDescriptor {XmlData = boDevice.XmlData!};

            // Null extensions or descriptors in the list are skipped by the null-conditional
            // access instead of throwing.
            return m_oExtension.ReaderExtensions.FirstOrDefault(re => re?.Descriptor?.UniqueID == rDesc.UniqueID) !=
                   null;
        }


        /// <summary>
        /// The reader list is rebuilt from the unit's reader devices, and the config object reports
        /// whether anything differs. Only a change adds the board-mapping and IO-configuration
        /// restart and queues an interface check.
        /// </summary>
        private void DoOverwriteReaders(IBOAccessControlUnit? boUnit, out bool readersChanged,
            ISet<GatewayTask> tasksToBeRestarted)
        {
            readersChanged =
                m_oConfigManager.ReadersConfig.OverwriteReaders(GetConfiguredReaders(m_oProxy, boUnit,
                    m_oConfigManager.ControllerType));
            if (readersChanged)
            {
                // Both tasks go in as one combined flag value, so the set holds a single entry for
                // the pair.
                tasksToBeRestarted.Add(GatewayTask.UpdateBoardMapping | GatewayTask.UpdateIoConfiguration);
                Trace("Readers configuration have changed");
                Request(Requests.VerifyInterface);
            }
        }

        /// <summary>
        /// Builds the access-group model from the datastore and then overwrites schedules, access
        /// groups, elevator groups, database groups and door groups from it. Throws
        /// OfflineSyncException when computation fails or the unit has more than one elevator.
        /// Database-level errors are appended to the caller's list instead of thrown.
        /// </summary>
        private AccessGroupComputation.Model DoFullCredentialsSync(DateTime requestTime,
            IBOAccessControlUnit? boUnit, ISet<GatewayTask> tasksToBeRestarted, ICollection<string> errors,
            bool useNewChangeDbCommands)
        {
            Trace("Offline synchronization: Credentials");
            // Both reader-mode flags are read before any configuration is overwritten and are
            // passed later to the database overwrite.
            var allReadersCardAndPin = AllReadersCardAndPin(boUnit);
            var someReadersCardAndPin = SomeReadersCardAndPin(boUnit);

            Request(Requests.Version, Requests.CardAndKeypad, Requests.SystemSettings, Requests.SystemQuery,
                Requests.SetTimeMode, Requests.ReadTemperature);
            if (useNewChangeDbCommands)
            {
                // The configure-database restart is added only when the new change-database
                // commands are in use.
                tasksToBeRestarted.Add(GatewayTask.ConfigureDatabase);
            }

            IamAlive();
            // The model gets the static reader-ID and relay translators from this class and the
            // same keep-alive callback, so a long computation can renew the window itself.
            var model = new AccessGroupComputation.Model(requestTime, 9, TranslateReaderId,
                TranslateElevatorRelay, KeepAlive);

            try
            {
                Lantedor.Sentinel.DeviceExtension.VertX.AccessGroupComputation.Builder.ComputeAccessGroups(m_oProxy,
                    m_dataModel, m_oSynchronizationInfo.UnitGuid, model, m_oConfigManager.AccessGroupConfig);
            }
            catch (AccessGroupComputation.AccessGroupComputationException exception)
            {
                // Only the message is carried into the OfflineSyncException; callers see the
                // offline-sync type rather than the computation one.
                throw new OfflineSyncException(exception.Message);
            }

            // elevator count
            if (model.ElevatorCount > 1)
            {
                // A model with two or more elevators stops the sync before any configuration is
                // overwritten; zero or one elevator passes.
                throw new OfflineSyncException(TLanguage.GetString(2001));
            }

            IamAlive();
            // Credential schedules are registered before access groups are overwritten, and those
            // access groups are then handed to the database overwrite, so this order must be kept.
            m_oConfigManager.ScheduleConfig.RegisterCredentialSchedules(m_oProxy, model);
            IamAlive();
            m_oConfigManager.AccessGroupConfig.OverwriteAccessGroups(m_oProxy, model);

            m_oConfigManager.ElevatorConfig.OverwriteElevatorGroups(m_oProxy, model);

            // Each error string from the database overwrite is copied into the caller's
            // collection; the sync continues.
            foreach (var error in
                     m_oConfigManager.DatabaseConfig.OverwriteAccessGroups(m_oProxy, model,
                         m_oConfigManager.AccessGroupConfig, allReadersCardAndPin, someReadersCardAndPin))
            {
                errors.Add(error);
            }

            IamAlive();
            // Door groups are overwritten last, after the database has been rewritten.
            m_oConfigManager.DoorGroupConfig.OverwriteDoorGroups();
            return model;
        }

        /// <summary>
        /// Rewrites the maintenance-mode rules against the lockdown schedule, the same as
        /// DoMaintenanceMode, and also queues a system-settings request and adds the
        /// zone-configuration restart.
        /// </summary>
        private void DoLockDown(IBOAccessControlUnit boUnit, ISet<GatewayTask> tasksToBeRestarted)
        {
            Trace("Offline synchronization: Lockdown");
            Request(Requests.Version, Requests.SystemSettings);
            tasksToBeRestarted.Add(GatewayTask.ConfigureZone);
            m_oConfigManager.IOLinkerConfig.OverwriteMaintenanceModeRules(m_oProxy, boUnit,
                m_oConfigManager.ScheduleConfig.Lockdown);
        }

        /// <summary>
        /// Queues an interface check and copies every error string from the antipassback
        /// configuration into the caller's list without stopping.
        /// </summary>
        private void DoAntipassback(IBOAccessControlUnit? boUnit, ICollection<string> errors)
        {
            Request(Requests.VerifyInterface);
            foreach (var error in m_oConfigManager.ReadersConfig.ConfigureAntipassback(boUnit, m_oProxy,
                         TranslateReaderId))
            {
                errors.Add(error);
            }
        }

        /// <summary>
        /// The SAS manager's string form becomes the SAS rules, and the reader LED rules are
        /// rewritten after it; the IO-linking section rewrites those LED rules too.
        /// </summary>
        private void DoInterlock(IBOAccessControlUnit boUnit)
        {
            Trace("Offline synchronization: Interlock");
            Request(Requests.Version);
            var manager = new SasManager(m_oProxy, boUnit,
                m_oExtension.DeviceExtensionDescriptor as Descriptor);
            manager.Compute();
            m_oConfigManager.IOLinkerConfig.OverwriteSasRules(manager.ToString());
            // A null unit is not guarded here; Run passes its nullable unit straight through.
            m_oConfigManager.IOLinkerConfig.OverwriteReaderLedsRules(boUnit);
        }

        /// <summary>
        /// Uses the lockdown schedule from the schedule configuration, just as DoLockDown does.
        /// </summary>
        private void DoMaintenanceMode(IBOAccessControlUnit boUnit)
        {
            Trace("Offline synchronization: MaintenanceMode");
            Request(Requests.Version);
            m_oConfigManager.IOLinkerConfig.OverwriteMaintenanceModeRules(m_oProxy, boUnit,
                m_oConfigManager.ScheduleConfig.Lockdown);
        }

        /// <summary>
        /// Hands every shared collaborator and the trace delegate to a new optimizer and reports
        /// only its force-full-synchronization flag.
        /// </summary>
        private void DoTryToOptimize(DateTime requestTime, bool useNewChangeDbCommands, out bool forceFullSynchronization)
        {
            var forceFullSyncFuncResult = new JitOptimizer(
                    useNewChangeDbCommands,
                    m_oSynchronizationInfo,
                    m_oConfigManager,
                    m_oExtension,
                    ProcessingRequests,
                    m_oProxy,
                    m_dataModel,
                    requestTime,
                    this.Trace)
                .Run();
            forceFullSynchronization = forceFullSyncFuncResult.ForceFullSynchronization;
        }

        /// <summary>
        /// For each reader device of the unit, applies the access mode, PIN timeout, reader type,
        /// reader-type EEPROM value and PIN-suppression schedule to every configured reader with
        /// the derived ID. The ref flags parameter is not changed here.
        /// </summary>
        private void DoCardAndKeyPad(IBOAccessControlUnit boUnit, ref OfflineSynchronizationOperationType requested)
        {
            Trace("Offline synchronization: CardAndKeyPad");
            Request(Requests.SystemSettings, Requests.VerifyInterface);

            string? tmpStr = null;
            var unit = m_oExtension.DeviceExtensionDescriptor as Descriptor;

            // Go through all door managed by this unit
            foreach (var boDoorDevice in boUnit.Devices
                         .BOEntityOfType<IBODevice>(m_oProxy)
                         .Where(dev => dev.DeviceType == DeviceType.Reader))
            {
                var desc = DeviceExtensionManager.Instance.GetReader(3,
                    boDoorDevice.XmlData!) as ReaderDescriptor;
                if (desc != null)
                {
                    // Example: InterfaceID 3 and ReaderPosition 1 give reader ID 3 * 2 + 1 + 1 =
                    // 8, which is the same formula MaybeConfigureCabinReader uses for the cabin
                    // reader.
                    var nReaderId = desc.InterfaceID * 2 + desc.ReaderPosition + 1;

                    foreach (var oConfigReader in m_oConfigManager.ReadersConfig.Items
                                 .Where(r => r.ReaderID == nReaderId))
                    {
                        oConfigReader.OperationMode = boDoorDevice.ReaderMode == DeviceReaderMode.CardAndKeypad
                            ? Reader.AccessMethod.CardAndPin
                            : Reader.AccessMethod.CardOnly;
                        // The device timeout is divided by 1000, so 15000 becomes a reader timeout
                        // of 15.
                        oConfigReader.PinTimeout = boDoorDevice.CardKeypadTimeout / 1000;
                        oConfigReader.TypeOfReader = boDoorDevice.ReaderType;


                        // When the current EEPROM value cannot be read, 0xffff stands in for it,
                        // so the configured value is written unless it also equals 0xffff.
                        if (!unit!.TryGetEEPROMSetting(desc.Board, desc.InterfaceID, desc.ReaderTypeEepromAddress,
                                out var eepromValue, out _))
                        {
                            eepromValue = 0xffff;
                        }

                        if (eepromValue != oConfigReader.ReaderTypeEepromValue)
                        {
                            tmpStr = "Reader type EEPROM value";
                            m_oExtension.SetEEPROM(desc.InterfaceID, desc.ReaderTypeEepromAddress,
                                oConfigReader.ReaderTypeEepromValue);
                        }

                        // An empty coverage or a card-only mode gives schedule 0 and drops any
                        // registered card-and-keypad schedule for this reader ID.
                        if (boDoorDevice.CardKeypadCoverage == Guid.Empty ||
                            oConfigReader.OperationMode == Reader.AccessMethod.CardOnly)
                        {
                            oConfigReader.PinSuppresionSchedule = 0;
                            m_oConfigManager.ScheduleConfig.UnregisterCardAndKeypadSchedule(nReaderId);
                        }
                        else if (boDoorDevice.CardKeypadCoverage == Lantedor.Synergis.Common.Guids.AlwaysSchedule)
                        {
                            // The always schedule is treated like no coverage: schedule 0 and no
                            // registered schedule.
                            oConfigReader.PinSuppresionSchedule = 0;
                            m_oConfigManager.ScheduleConfig.UnregisterCardAndKeypadSchedule(nReaderId);
                        }
                        else
                        {
                            // Any other coverage is registered under this reader ID, and the
                            // returned value becomes the PIN-suppression schedule.
                            oConfigReader.PinSuppresionSchedule =
                                m_oConfigManager.ScheduleConfig.RegisterCardAndKeypadSchedule(m_oProxy,
                                    boDoorDevice.CardKeypadCoverage, nReaderId);
                        }
                    }
                }
            }

            // tmpStr is set only when an EEPROM write happened, so the trailing default request is
            // queued at most once per call, whatever the number of writes.
            if (tmpStr != null)
            {
                Request(default(Requests));
            }
        }

        /// <summary>
        /// Marks the unit as having zone IO linking in progress through a queued update, clears
        /// every IO-linker schedule and rule kind, and then regenerates them. Regeneration runs in
        /// order: event-to-action (only when configured), zones, doors, door unlock schedules, then
        /// reader LEDs.
        /// </summary>
        private void DoIoLinking(IBOAccessControlUnit boUnit, TimerProvider oTimerProvider)
        {
            Trace("Offline synchronization: IOLinking");
            Request(Requests.Version, Requests.SystemSettings);

            // The flag is set through a queued work item instead of being assigned directly.
            m_oProxy.EntityManager.QueueUpdateWorkItem(() => boUnit.ZoneIOLinkInProgress = true);

            // Everything is cleared first so rules from a previous sync cannot remain when the
            // generators below produce fewer rules.
            m_oConfigManager.ScheduleConfig.ClearZoneIOLinkerSchedules();
            m_oConfigManager.ScheduleConfig.ClearEvent2ActionIOLinkerSchedules();
            m_oConfigManager.ScheduleConfig.ClearDoorUnlockSchedules();

            m_oConfigManager.IOLinkerConfig.ClearEvent2ActionRules();
            m_oConfigManager.IOLinkerConfig.ClearDoorUnlockSchedules();
            m_oConfigManager.IOLinkerConfig.ClearReaderLeds();
            // When this setting is off, event-to-action rules stay cleared and are not
            // regenerated.
            if (VertXConfiguration.Config.ConfigureEvent2ActionInUnit)
            {
                DoSynchronizeEvent2ActionToUnit(oTimerProvider);
            }

            // Zones are computed before doors, and door unlock schedules after both.
            DoZoneIoLinkerConfiguration(oTimerProvider);
            DoDoorIoLinkerConfiguration(boUnit, oTimerProvider);
            DoDoorUnlockScheduleIoLinkerConfiguration(boUnit);
            DoReaderLedsConfiguration(boUnit);
        }

        /// <summary>
        /// Computes zone rules for the unit and stores the manager's string form as the zone rules.
        /// Entity updates are routed through the proxy's queued update work items.
        /// </summary>
        private void DoZoneIoLinkerConfiguration(TimerProvider oTimerProvider)
        {
            var manager = new ZoneManager(m_oProxy, m_oSynchronizationInfo.UnitGuid, m_oConfigManager.ScheduleConfig,
                oTimerProvider);
            // A fresh empty set is passed for manual actions and not kept, so anything the zone
            // computation adds to it goes unused.
            manager.Compute(update => m_oProxy.EntityManager.QueueUpdateWorkItem(update), m_oExtension, new HashSet<uint>(),
                m_oExtension.VertxUniqueIdProvider);
            m_oConfigManager.IOLinkerConfig.OverwriteZoneRules(manager.ToString());
        }

        /// <summary>
        /// Manual actions collected during the door computation are passed to the door-rule
        /// overwrite together with the manager's string form.
        /// </summary>
        private void DoDoorIoLinkerConfiguration(IBOAccessControlUnit boUnit, TimerProvider oTimerProvider)
        {
            var manager =
                new DoorManager(m_oProxy, boUnit, oTimerProvider, m_oExtension);

            var manualActions = new HashSet<uint>();
            manager.Compute(manualActions);
            // Input alarms are rebuilt from the controller type and the discovered interfaces
            // between the door computation and the door-rule overwrite.
            m_oConfigManager.IOLinkerConfig.OverwriteInputAlarms(m_oConfigManager.ControllerType,
                m_oConfigManager.DiscoveredInterfaces);
            m_oConfigManager.IOLinkerConfig.OverwriteDoorRules(m_oProxy, boUnit, manager.ToString(),
                manualActions);
        }

        /// <summary>
        /// Returns at once when the skip setting is on. Otherwise it pairs each output extension
        /// with each output device of the unit whose descriptor has the same UniqueID. For every
        /// door access point of that device with an unlock override or unlocking coverages, it
        /// registers auto-unlock schedules and applies them.
        /// </summary>
        private void DoDoorUnlockScheduleIoLinkerConfiguration(IBOAccessControlUnit boUnit)
        {
            if (VertXConfiguration.Config.SkipIOLInkingForUnlockScheduleOverride)
            {
                return;
            }

            // The unit's device list is walked once per output extension, so the work grows with
            // extensions times devices.
            foreach (var outputExtension in m_oExtension.OutputExtensions)
            {
                foreach (var boUnitDeviceId in boUnit.Devices)
                {
                    var boUnitDevice = m_oProxy.EntityManager.GetEntity<IBODevice>(boUnitDeviceId);

                    if (boUnitDevice == null || boUnitDevice.DeviceType != DeviceType.Output)
                    {
                        continue;
                    }

                    // Find and match device id from supported output device by sentinel with what is contained in the IBODevice.XmlData
                    if (DeviceExtensionManager.Instance.GetOutput(3,
                            boUnitDevice.XmlData!) is not
                        OutputDescriptor outputDescriptor)
                    {
                        continue;
                    }

                    // Only the device whose descriptor matches this output extension's UniqueID is
                    // processed for that extension.
                    if (outputDescriptor.UniqueID != outputExtension.Descriptor.UniqueID)
                    {
                        continue;
                    }

                    foreach (var accessPointGuid in boUnitDevice.AccessPoint)
                    {
                        var boDeviceAccessPoint = m_oProxy.EntityManager.GetEntity<IBOAccessPoint>(accessPointGuid);
                        if (boDeviceAccessPoint == null ||
                            boDeviceAccessPoint.AccessPointType != AccessPointType.Door)
                        {
                            continue;
                        }

                        var door = m_oProxy.EntityManager.GetEntity<IBODoor>(boDeviceAccessPoint.Door);
                        // A door with neither an override nor any unlocking coverage is skipped,
                        // so no schedule is registered for it.
                        if (door == null || (door.AutoUnlockOverride == null &&
                                             door.UnlockingCoverages.Any() == false))
                        {
                            continue;
                        }

                        // Schedules are keyed by the output's UniqueID; the trace and the
                        // SetAutoUnlock call both depend on the IDs returned.
                        var scheduleIds = m_oConfigManager.ScheduleConfig.RegisterDoorAutoUnlockSchedule(m_oProxy,
                            door.UnlockingCoverages, door.UnlockingExceptionsCoverages,
                            door.AutoUnlockOverride,
                            outputExtension.Descriptor.UniqueID);
                        var autoUnlockOverride = door.AutoUnlockOverride != null
                            ? $"Unlocking: {door.AutoUnlockOverride.IsUnlocking} [{door.AutoUnlockOverride.StartTime} - {door.AutoUnlockOverride.EndTime}]"
                            : "none";
                        // Null coverage lists are traced with a count of 0.
                        var unlockingCoverages = door.UnlockingCoverages == null ? 0 : door.UnlockingCoverages.Count;
                        var unlockingExceptionsCoverages = door.UnlockingExceptionsCoverages == null
                            ? 0
                            : door.UnlockingExceptionsCoverages.Count;
                        m_oExtension.ExposedLogger.TraceDebug(
                            $"Unlock schedules computation| {outputExtension.Descriptor.UniqueID} : Schedule ids has elements: {scheduleIds.Any()}, UnlockingCoverages: {unlockingCoverages}, UnlockingExceptionsCoverages: {unlockingExceptionsCoverages}, AutoUnlockOverride: {autoUnlockOverride}");

                        // When registration returns no IDs, the door is only traced and no
                        // auto-unlock is set.
                        if (scheduleIds.Any())
                        {
                            m_oConfigManager.IOLinkerConfig.SetAutoUnlock(
                                outputExtension.Descriptor as OutputDescriptor, scheduleIds, m_oProxy,
                                boUnit.EntityGuid);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The generator computes the rules and collects manual actions, then both are passed to
        /// the overwrite; the using block disposes of it afterwards.
        /// </summary>
        private void DoSynchronizeEvent2ActionToUnit(TimerProvider oTimerProvider)
        {
            using (var event2ActionIOLinkerRuleGenerator = new Event2ActionIOLinkerRuleGenerator(m_oExtension.ExposedLogger))
            {
                var manualActions = new HashSet<uint>();
                event2ActionIOLinkerRuleGenerator.Compute(m_oProxy, m_oExtension, m_oConfigManager.ScheduleConfig,
                    m_oSynchronizationInfo.UnitGuid, oTimerProvider, manualActions);
                m_oConfigManager.IOLinkerConfig.OverwriteEvent2ActionRules(event2ActionIOLinkerRuleGenerator,
                    manualActions);
            }
        }

        /// <summary>
        /// Rewrites the reader LED rules for the unit; DoInterlock does the same.
        /// </summary>
        private void DoReaderLedsConfiguration(IBOAccessControlUnit boUnit)
        {
            m_oConfigManager.IOLinkerConfig.OverwriteReaderLedsRules(boUnit);
        }

        /// <summary>
        /// First resets all elevator configuration to a no-access state: relay timeout 30, reader
        /// ID 0, no elevator readers, no elevator unlock schedule or rules. It then returns when
        /// the unit has no elevator, so a removed elevator leaves nothing behind. Otherwise it
        /// loads the first elevator's settings, cabin reader and floor unlock schedules.
        /// </summary>
        private void DoElevators(IBOAccessControlUnit boUnit,
            ISet<GatewayTask> tasksToBeRestarted, List<EEPROMValueUpdate> newEEpromValues)
        {
            m_oSynchronizationInfo.ObsoleteForHidExtensionOnly_MutateToCredentialSynchronizationType();
            Trace("Offline synchronization: Elevator");
            Request(Requests.VerifyInterface, Requests.CardAndKeypad, Requests.Version, Requests.SystemSettings);

            // Only the unit's first elevator is used; see GetUnitsElevatorId.
            var elevGuid = GetUnitsElevatorId(boUnit);
            var boElevator = m_oProxy.EntityManager.GetEntity<IBOElevator>(elevGuid);

            // initialize elevator configuration to no access
            m_oConfigManager.ElevatorConfig.RelayTimeout = 30;
            m_oConfigManager.ElevatorConfig.InternalId = m_oConfigManager.InternalIdConfig.Id;
            m_oConfigManager.ElevatorConfig.ReaderId = 0;

            // no elevator configured for this unit
            m_oConfigManager.ReadersConfig.RemoveElevatorReaders();
            // The reset steps run before the null check, so they also apply when the unit has no
            // elevator.
            m_oConfigManager.ScheduleConfig.UnregisterSchedule(
                ScheduleOwner.ElevatorUnlockSchedule);
            m_oConfigManager.IOLinkerConfig.ClearElevatorUnlock();

            if (boElevator == null)
            {
                return;
            }

            // The elevator-configuration restart is added only when an elevator exists.
            tasksToBeRestarted.Add(GatewayTask.ConfigureElevator);

            // set elevator parameters
            m_oConfigManager.ElevatorConfig.RelayTimeout = boElevator.ElevatorRelayTimeout;
            m_oConfigManager.ElevatorConfig.IsFreeAccessOnOutputNormal = boElevator.IsFreeAccessOnNormalOutput;

            // The cabin reader descriptor may be null; it is passed to the elevator-unlock
            // overwrite below either way.
            var desc = MaybeConfigureCabinReader(boElevator.FetchCabinReader());
            if (boElevator.IsFreeAccessOnNormalOutput)
            {
                // The zero-time EEPROM updates are only collected into the caller's list and are
                // returned from Run.
                SetOutputsMinimumTimeToZero(boUnit, newEEpromValues, boElevator);
            }

            // One schedule map is registered and then used by both the floor schedules and the
            // elevator-unlock rules, so the two stay consistent.
            var scheduleIdMap = m_oConfigManager.ScheduleConfig.RegisterElevatorFloorUnlockSchedule(m_oProxy,
                boElevator);
            m_oConfigManager.ElevatorConfig.SetFloorUnlockSchedules(m_oProxy, boElevator, scheduleIdMap);
            m_oConfigManager.IOLinkerConfig.OverwriteElevatorUnlock(m_oProxy, boElevator, scheduleIdMap, desc);
        }

        /// <summary>
        /// Returns the cabin reader descriptor after setting the elevator reader ID and marking
        /// that reader as the elevator reader. A missing access point, device or reader descriptor
        /// returns null and leaves reader ID 0 from the earlier reset.
        /// </summary>
        private ReaderDescriptor? MaybeConfigureCabinReader(IBOAccessPoint? boCabinReader)
        {
            if (boCabinReader != null)
            {
                var boCabDevice = m_oProxy.EntityManager.GetEntity<IBODevice>(boCabinReader.Device);
                if (boCabDevice != null)
                {
                    var desc = DeviceExtensionManager.Instance.GetReader(3,
                            boCabDevice.XmlData!) as
                        ReaderDescriptor;
                    if (desc != null)
                    {
                        // Example: InterfaceID 0 and ReaderPosition 1 give cabin reader ID 2,
                        // stored as a ushort.
                        var cabReaderId = (ushort) (desc.InterfaceID * 2 + desc.ReaderPosition + 1);
                        m_oConfigManager.ElevatorConfig.ReaderId = cabReaderId;
                        m_oConfigManager.ReadersConfig.SetElevatorReader(cabReaderId);
                        return desc;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// For each output device of the elevator that sits physically on this unit, adds an EEPROM
        /// update that sets the direct-grant time to 0 for supported boards. Terminal outputs are
        /// skipped, and any other board throws OfflineSyncException.
        /// </summary>
        private void SetOutputsMinimumTimeToZero(IBOAccessControlUnit boUnit, List<EEPROMValueUpdate> newEEpromValues,
            IBOElevator boElevator)
        {
            foreach (var dev in from dev in boElevator.Devices.BOEntityOfType<IBODevice>(m_oProxy)
                     where dev.DeviceType == DeviceType.Output
                     where dev.PhysicalParent == boUnit.EntityGuid
                     select dev)
            {
                var unitOutputDescriptor = (OutputDescriptor) m_oExtension.DeviceExtensionDescriptor
                    .BuildDeviceFromXml(dev.XmlData!, typeof(Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IOutput))!;
                // The default case sits before the Terminal case, but case order does not affect
                // matching, so Terminal still reaches its own empty branch.
                switch (unitOutputDescriptor.Board)
                {
                    case BoardType.SASC:
                    case BoardType.SASAlpha:
                    case BoardType.SASBeta:
                    case BoardType.Crosspoint:
                    case BoardType.CrosspointMonitor:
                    case BoardType.SoltysError:
                        newEEpromValues.Add(new EEPROMValueUpdate(unitOutputDescriptor.Board,
                            unitOutputDescriptor.InterfaceID, unitOutputDescriptor.EEPROMAddress_DirectGrantTime, 0));
                        break;
                    default:
                        throw new OfflineSyncException(string.Format("Invalid usage of {0} on an elevator",
                            unitOutputDescriptor.FriendlyName));
                    case BoardType.Terminal:
                        break;
                }
            }
        }

        /// <summary>
        /// Resets the cardholder status on the controller for each associated credential that has a
        /// positive unique numeric ID; credentials with an ID of 0 or less are skipped.
        /// </summary>
        private void ExemptAllCardholdersCredentials(Guid cardholderGuid)
        {
            foreach (var credential in GetAssociatedCredentials(cardholderGuid))
            {
                // The ID comes from the database configuration, so it reflects the credentials
                // written by the last database overwrite.
                var uniqueNumericId = m_oExtension.ConfigManager.DatabaseConfig.GetUniqueNumericId(credential);
                if (uniqueNumericId > 0)
                {
                    // Add 2Go to the bankId if the credential is a pin
                    if (credential.CredentialType == CredentialType.Pin)
                    {
                        uniqueNumericId += int.MaxValue;
                    }

                    // PIN credentials use the offset ID computed above, so a card and a PIN do not
                    // share a status entry.
                    m_oExtension.VertXWrapper.ResetOneCardholderStatus(uniqueNumericId);
                }
            }
        }

        /// <summary>
        /// Returns Guid.Empty when the unit or its elevator list is null or the list is empty;
        /// otherwise it returns the first elevator's GUID.
        /// </summary>
        public static Guid GetUnitsElevatorId(IBOAccessControlUnit? boUnit)
        {
            return boUnit?.Elevators?.FirstOrDefault() ?? Guid.Empty;
        }

        /// <summary>
        /// Returns true as soon as any reader access point of the unit has a device in
        /// card-and-keypad mode; a unit with no readers gives false.
        /// </summary>
        private bool SomeReadersCardAndPin(IBOAccessControlUnit? boUnit)
        {
            var ret = boUnit
                .GetUnitAccessPoints()
                .BOEntityOfType<IBOAccessPoint>(m_oProxy)
                .Where(ap => ap.AccessPointType == AccessPointType.Reader)
                .Select(ap => ap.Device)
                .BOEntityOfType<IBODevice>(m_oProxy)
                .Any(device => device.ReaderMode == DeviceReaderMode.CardAndKeypad);

            return ret;
        }

        /// <summary>
        /// Deferred iterator: yields nothing for an empty GUID or a missing cardholder, and skips
        /// credentials whose access status is Not_Associated.
        /// </summary>
        private IEnumerable<ICredential> GetAssociatedCredentials(Guid guidCardholder)
        {
            if (guidCardholder != Guid.Empty)
            {
                var boCardholder = m_oProxy.EntityManager.GetEntity<IBOCardholder>(guidCardholder);
                if (boCardholder != null)
                {
                    foreach (var boCred in from boCredential in boCardholder.Credentials
                                 .BOEntityOfType<IBOCredential>(m_oProxy)
                             where boCredential.AccessStatus != AccessStatus.Not_Associated
                             select boCredential)
                    {
                        yield return boCred.Credential;
                    }
                }
            }
        }

        /// <summary>
        /// Deferred query that yields one descriptor for each reader-type access point of each
        /// reader device on the unit. A device with two such access points therefore yields two
        /// descriptors from the same XML. The datastore is read only when OverwriteReaders
        /// enumerates the result.
        /// </summary>
        private IEnumerable<ReaderDescriptor> GetConfiguredReaders(IDatastoreProxy proxy,
            IBOAccessControlUnit? boUnit, BoardType boardType)
        {
            return boUnit.Devices.Select(
                    dGuid => new {boGuid = dGuid, boDevice = proxy.EntityManager.GetEntity<IBODevice>(dGuid)})
                .Where(b => b.boDevice != null && b.boDevice.DeviceType == DeviceType.Reader)
                .SelectMany(b => b.boDevice.AccessPoint,
                    (b, apGuid) => new {b, apGuid})
                .Select(b => new {b, boAP = proxy.EntityManager.GetEntity<IBOAccessPoint>(b.apGuid)})
                .Where(b => b.boAP != null && b.boAP.AccessPointType == AccessPointType.Reader)
                .Select(b => new {b, rd = new ReaderDescriptor {XmlData = b.b.b.boDevice.XmlData!}})
                .Select(b => b.rd);
        }

        /// <summary>
        /// Maps an output device to an elevator relay whose number is the function code plus one,
        /// e.g. function code 0 gives relay 1. Returns null for a null device or XML that is not an
        /// output descriptor.
        /// </summary>
        public static RelayInfo? TranslateElevatorRelay(IBODevice? boDevice)
        {
            if (boDevice != null
                && DeviceExtensionManager.Instance.GetOutput(3,
                    boDevice.XmlData!) is
                    OutputDescriptor desc)
            {
                return new ElevatorRelayInfo((uint) (desc.FunctionCode + 1), desc.InterfaceID);
            }

            return null;
        }

        /// <summary>
        /// Passed into the access-group model and the antipassback configuration so both use the
        /// same reader numbering.
        /// </summary>
        public static uint TranslateReaderId(Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IReader oReader)
        {
            return DeviceIdTranslation.GenerateIdFromReader(oReader);
        }

        /// <summary>
        /// Returns false as soon as a reader's device is not in card-and-keypad mode. A reader
        /// whose device cannot be loaded does not cause false.
        /// </summary>
        private bool AllReadersCardAndPin(IBOAccessControlUnit? boUnit)
        {
            var hasReader = false;
            foreach (var accessPointGuid in boUnit.GetUnitAccessPoints())
            {
                var boAp = m_oProxy.EntityManager.GetEntity<IBOAccessPoint>(accessPointGuid);
                if (boAp != null && boAp.AccessPointType == AccessPointType.Reader)
                {
                    hasReader = true;
                    var boDevice = m_oProxy.EntityManager.GetEntity<IBODevice>(boAp.Device);
                    if (boDevice != null && boDevice.ReaderMode != DeviceReaderMode.CardAndKeypad)
                    {
                        return false;
                    }
                }
            }

            // Without any reader access point the result is false, so a unit with no readers is
            // never treated as all card and PIN.
            return hasReader;
        }
    }
}
