/*
 * Runs the communicating phase of an offline synchronization for one access control unit: it
 * writes pending EEPROM values, saves each requested configuration area, saves and commits the
 * database, then commits task restarts on the unit. Run works through a set of requested steps
 * that it shares with the caller, and it can add to that set, so an earlier step can make a later
 * step run in the same pass. Each configuration save adds the gateway tasks it affects to a shared
 * restart set, which is handed to the task manager at the end. Failed configuration saves or
 * restart commits throw OfflineSyncException, while a failed database save is only reported
 * through SaveDatabaseFailed and the run continues. The KeepAlive callback is called with a
 * duration before each long step: five minutes for most, ten before a forced restart and thirty
 * before the database save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Akka.Util.Internal;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using static Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations.ScheduleDescriptions;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows;
using Lantedor.Sentinel;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace VertX.Synchronization
{
    public class Communicating 
    {
        private readonly bool ForceRestartTasks;
        private readonly bool ForceIoLinkerRestart;
        /// <summary>
        /// Receives trace messages; it is the only outlet for the Trace helper.
        /// </summary>
        private readonly ICommunicatingRequests m_communicatingRequests;
        /// <summary>
        /// Caller-owned set that the save steps, the forced IOLinker restart, the changeover check
        /// and DoForceRestartTasks all add to or rewrite; Run finally passes it to
        /// TaskManager.RegisterTaskRestartRequest.
        /// </summary>
        private readonly ISet<GatewayTask> m_tasksToBeRestarted;
        private readonly OfflineSynchronizationInfo m_synchronizationInfo;
        private readonly Model m_model;
        private readonly IBOAccessControlUnit m_boUnit;
        private readonly IEnumerable<EEPROMValueUpdate> m_valuesNewEeprom;
        private readonly ExtensionBase m_oExtension;
        /// <summary>
        /// Caller-owned set of steps to run; Request adds to it during Run, so the caller sees
        /// those additions afterwards.
        /// </summary>
        private readonly ISet<Requests> m_synchronizationStepsRequested;
        private readonly ConfigurationManagerBase m_configManager;
        private readonly IDatastoreProxy m_proxy;
        private readonly TaskManagerBase TaskManager;
        /// <summary>
        /// Called with the time the next step is expected to need; the same delegate is also passed
        /// into the database changeover and the task restart commit.
        /// </summary>
        private Action<TimeSpan> KeepAlive;

        /// <summary>
        /// Raised with a message when SaveDatabase fails; a failed database save does not throw out
        /// of Run.
        /// </summary>
        public event Action<string> SaveDatabaseFailed;

        public Communicating(IBOAccessControlUnit boUnit, 
            bool forceIoLinkerRestart, 
            bool forceRestartTasks, 
            IEnumerable<EEPROMValueUpdate> lstValuesNewEeprom,
            ICommunicatingRequests communicatingRequests,
            ConfigurationManagerBase configManager, 
            ExtensionBase extension,
            IDatastoreProxy proxy,
            ISet<Requests> synchronizationStepsRequested,
            Model model,
            TaskManagerBase taskManager,
            ISet<GatewayTask> tasksToBeRestarted,
            OfflineSynchronizationInfo synchronizationInfo, 
            Action<TimeSpan> keepAlive)
        {
            m_synchronizationInfo = synchronizationInfo;
            m_boUnit = boUnit;
            ForceIoLinkerRestart = forceIoLinkerRestart;
            ForceRestartTasks = forceRestartTasks;
            m_valuesNewEeprom = lstValuesNewEeprom;
            m_communicatingRequests = communicatingRequests;
            m_configManager = configManager;
            m_oExtension = extension;
            m_proxy = proxy;
            m_synchronizationStepsRequested = synchronizationStepsRequested;
            m_model = model;
            TaskManager = taskManager;
            m_tasksToBeRestarted = tasksToBeRestarted;
            KeepAlive = keepAlive;
        }

        private void FireSaveDatabaseFailed(string s)
        {
            // The handler is read into a local once, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            Action<string> saveDatabaseFailed = SaveDatabaseFailed;
            saveDatabaseFailed?.Invoke(s);
        }

        private void Trace(string message)
        {
            m_communicatingRequests.Trace(message);
        }

        private bool Requested(Requests r)
        {
            return m_synchronizationStepsRequested.Contains(r);
        }

        /// <summary>
        /// Throws when the extension is not connected, which stops Run before it writes any EEPROM
        /// value.
        /// </summary>
        private void ShouldBeConnected()
        {
            if (!m_oExtension.IsConnected)
            {
                throw new OfflineSyncException(TLanguage.GetString(TLanguage.StringID.SIDOfflineSyncScheduleIsNotCompatibleWithTheV10nFirmware));
            }
        }
        
        /// <summary>
        /// Adds to the shared step set, so a step requested here runs if Run has not yet reached
        /// its check, for example CommitDatabase added during SaveDatabase.
        /// </summary>
        private void Request(params Requests[] additionalRequests)
        {
            foreach (var r in additionalRequests)
            {
                m_synchronizationStepsRequested.Add(r);
            }
        }

        public void Run()
        {
            ShouldBeConnected();
            
            // Every pending EEPROM value is written before the commit below, which sends them as
            // one batch.
            m_valuesNewEeprom.ForEach(v => m_oExtension.SetEEPROM(v.InterfaceID, v.Address, v.NewValue));

            // The descriptor is resynchronized when any EEPROM value was written, or when it was
            // asked for directly.
            if (m_valuesNewEeprom.Any() || Requested(Requests.SyncDescriptor))
            {
                SyncDescriptor("From processing phase");
            }

            KeepAlive(TimeSpan.FromMinutes(5));
            m_oExtension.CommitEEEPROM();
            KeepAlive(TimeSpan.FromMinutes(5));
            // Marked ready only after the EEPROM commit, so the in-memory state matches what was
            // committed.
            m_oExtension.InMemoryRepresentationReady = true;

            if (m_configManager.AutoUnlockFinalizationNeeded)
            {
                // The flag is cleared before the requests are added, so the extra saves happen on
                // this pass and are not requested again on later ones.
                m_configManager.AutoUnlockFinalizationNeeded = false; // One time on this unit only
                // Both steps are added to the shared set before their checks below, so they run in
                // this same Run call.
                Request(Requests.SaveIOLinker, Requests.SaveSchedules);
            }

            // Collects the resets that earlier saves reported: each save overwrites
            // mustResetDevice, but any true turns this flag on, and SaveDatabase then receives it
            // as newDBRequired.
            bool shouldUnregisterTasks = false;
            bool mustResetDevice = false;

            // Prepare for Jit changes
            if (m_model != null)
            {
                // Jit insertion data is read from the model before ResetModel runs, so it reflects
                // the model as it was before the reset.
                m_configManager.JitInsertionData = m_model.GetJitInsertionData();
                m_model.ResetModel();
            }

            if (Requested(Requests.SaveSchedules))
            {
                KeepAlive(TimeSpan.FromMinutes(5));
                Trace("Offline synchronization: SaveSchedules");
                // The unit must implement ISupportTimeZone; otherwise the cast throws
                // InvalidCastException.
                if (!m_configManager.ScheduleConfig.SaveConfig(((ISupportTimeZone) m_boUnit).TimeZone, m_tasksToBeRestarted, out mustResetDevice))
                {
                    throw new OfflineSyncException(string.Format(TLanguage.GetString(TLanguage.StringID.SIDCouldNotSaveConfigurationFile), "Schedules"));
                }
                if (mustResetDevice)
                {
                    shouldUnregisterTasks = true;
                }
            }

            if (Requested(Requests.SaveAccessGroups))
            {
                KeepAlive(TimeSpan.FromMinutes(5));
                Trace("Offline synchronization: SaveAccessGroups");
                if (!m_configManager.AccessGroupConfig.SaveConfig(m_tasksToBeRestarted, out mustResetDevice))
                {
                    throw new OfflineSyncException(string.Format(TLanguage.GetString(TLanguage.StringID.SIDCouldNotSaveConfigurationFile), "AccessGroups"));
                }
                if (mustResetDevice)
                {
                    shouldUnregisterTasks = true;
                }
            }

            if (Requested(Requests.SaveReaders))
            {
                KeepAlive(TimeSpan.FromMinutes(5));
                Trace("Offline synchronization: SaveReaders");
                if (!m_configManager.ReadersConfig.SaveConfig(m_tasksToBeRestarted, out mustResetDevice))
                {
                    throw new OfflineSyncException(string.Format(TLanguage.GetString(TLanguage.StringID.SIDCouldNotSaveConfigurationFile), "Readers"));
                }
                if (mustResetDevice)
                {
                    shouldUnregisterTasks = true;
                }
            }

            if (Requested(Requests.SaveDoorGroups))
            {
                KeepAlive(TimeSpan.FromMinutes(5));
                Trace("Offline synchronization: SaveDoorGroups");
                if (!m_configManager.DoorGroupConfig.SaveConfig(m_tasksToBeRestarted, out mustResetDevice))
                {
                    throw new OfflineSyncException(string.Format(TLanguage.GetString(TLanguage.StringID.SIDCouldNotSaveConfigurationFile), "DoorGroups"));
                }
                if (mustResetDevice)
                {
                    shouldUnregisterTasks = true;
                }
            }

            if (Requested(Requests.SaveElevator))
            {
                KeepAlive(TimeSpan.FromMinutes(5));
                Trace("Offline synchronization: SaveElevator");
                if (!m_configManager.ElevatorConfig.SaveConfig(m_tasksToBeRestarted, out mustResetDevice))
                {
                    throw new OfflineSyncException(string.Format(TLanguage.GetString(TLanguage.StringID.SIDCouldNotSaveConfigurationFile), "Elevator"));
                }
                if (mustResetDevice)
                {
                    shouldUnregisterTasks = true;
                }
            }

            // Runs after SaveSchedules because it copies the schedule config's sorted known
            // schedules; this save does not report a device reset.
            if (Requested(Requests.SaveIOLinker))
            {
                KeepAlive(TimeSpan.FromMinutes(5));
                Trace("Offline synchronization: SaveIOLinker");
                // The copy is made even if SaveSchedules was not requested, and then holds
                // whatever the schedule config already had.
                m_configManager.IOLinkerConfig.SortedKnownSchedules = m_configManager.ScheduleConfig.SortedKnownSchedules;
                if (!m_configManager.IOLinkerConfig.SaveConfig(m_tasksToBeRestarted))
                {
                    throw new OfflineSyncException(string.Format(TLanguage.GetString(TLanguage.StringID.SIDCouldNotSaveConfigurationFile), "IOLinkerRules"));
                }
            }

            KeepAlive(TimeSpan.FromMinutes(5));

            // Force the restart of the I/O linker so that it reinstantiates the input objects.
            if (ForceIoLinkerRestart && !m_tasksToBeRestarted.Contains(GatewayTask.IOLinker))
            {
                Trace("Forcing IOLinker restart");
                m_tasksToBeRestarted.Add(GatewayTask.IOLinker);
            }

            if (Requested(Requests.SaveDatabase))
            {
                KeepAlive(TimeSpan.FromMinutes(30));
                Trace("Offline synchronization: SaveDatabase");
                // Runs after every configuration save, so shouldUnregisterTasks already includes
                // any reset that those saves reported.
                SaveDatabase(shouldUnregisterTasks);
            }

            // Checked after SaveDatabase, so a CommitDatabase added there when an ICR is forced
            // runs here in the same pass.
            if (Requested(Requests.CommitDatabase))
            {
                Trace("Offline synchronization: ExecuteChangeover");
                m_configManager.DatabaseConfig.ExecuteChangeOver(KeepAlive);

                // Adds IOLinker only when the unit controls an elevator, pre-index commands are
                // turned on and a floor unlock schedule exists.
                if (IsIOLinkerOnPreindexRestartRequired())
                {
                    Trace("Detected unlock schedules for elevator floors. Will force a restart of the I/O linker task"); 
                    m_tasksToBeRestarted.Add(GatewayTask.IOLinker);
                }
            }

            if (ForceRestartTasks)
            {
                KeepAlive(TimeSpan.FromMinutes(10));
                // Replaces the whole restart set, including the tasks the saves collected, with a
                // fixed list.
                DoForceRestartTasks(m_tasksToBeRestarted);
            }

            KeepAlive(TimeSpan.FromMinutes(5));

            bool offlinePingRequired;
            // The restart set, firmware version and sync info are all given to the task manager
            // before CommitTaskRestarts, which reports whether an offline ping is needed.
            TaskManager.RegisterTaskRestartRequest(m_tasksToBeRestarted);
            TaskManager.FirmwareVersion = m_configManager.GetFirmwareVersion();
            TaskManager.SynchronizationInfo = m_synchronizationInfo;
            if (!TaskManager.CommitTaskRestarts(KeepAlive, out offlinePingRequired))
            {
                throw new OfflineSyncException(string.Format(TLanguage.GetString(TLanguage.StringID.SIDFailedToCommitTaskRestarts), ""));
            }

            if (offlinePingRequired && m_configManager.ControllerType == BoardType.V200)
            {
                KeepAlive(TimeSpan.FromMinutes(5));
                // Re-activate the REX setting that is reset by the V200 when restarting tasks.
                if (m_configManager.GetFirmwareVersion() < ExtensionBase.RexDoesNotUnlockDoorMinVersion && !RexUnlocksDoor(m_proxy, m_boUnit))
                {
                    Trace("Re-setting the EEPROM option that the REX does not unlock door");

                    /* This sleep ensures the unit has time to reboot */
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(20));

                    // The cached setting is cleared so the following commit writes that EEPROM
                    // value to the unit again.
                    m_oExtension.ClearCachedEEPROMSetting(BoardType.IOBoard, 0, 0x7E00);
                    m_oExtension.CommitEEEPROM();
                }
                else
                {
                    System.Threading.Thread.Sleep(TimeSpan.FromSeconds(2));
                }
            }

            // Require action after registering again to make sure we got all events
            if (Requested(Requests.QueryInputStatus))
            {
                KeepAlive(TimeSpan.FromMinutes(5));
                Trace("Offline synchronization: QueryInputStatus");
                m_oExtension.QueryAllInterfaceStatus();
            }

            // A final keep-alive before returning, so the caller's next step starts with a fresh
            // five-minute window.
            KeepAlive(TimeSpan.FromMinutes(5));
        }

        /// <summary>
        /// Reports errors through SaveDatabaseFailed instead of throwing; only OfflineSyncException
        /// is caught, so other exceptions still leave Run.
        /// </summary>
        private void SaveDatabase( bool newDBRequired)
        {
            string err = null;

            try
            {
                // The firmware version decides whether the new change-database commands are used.
                bool newDBCommands = VertXApiBase.UseNewChangeDbCommands(m_configManager.GetFirmwareVersion());
                bool forcingICR = false;


                // A false result builds the error message; the finally block raises the event
                // once, whether the message came from here or from a caught exception.
                if (!m_configManager.DatabaseConfig.SaveConfig(m_tasksToBeRestarted, newDBRequired, newDBCommands, out forcingICR))
                {
                    err = string.Format(TLanguage.GetString(TLanguage.StringID.SIDCouldNotSaveConfigurationFile), "AccessDb, IdentDb");
                }
                else if (forcingICR)
                {
                    // A forced ICR needs a changeover, so CommitDatabase is added for Run to
                    // process next.
                    Request(Requests.CommitDatabase);
                }
            }
            catch (OfflineSyncException e)
            {
                err = e.Message;
            }
            finally
            {
                if (err != null)
                {
                    FireSaveDatabaseFailed(err);
                }
            }
        }

        /// <summary>
        /// Copies the descriptor XML onto the unit entity inside a queued work item and waits for
        /// it to finish; a failed datastore update is only traced, and source names the caller in
        /// that trace.
        /// </summary>
        private void SyncDescriptor(string source)
        {
            m_oExtension.DSProxy.EntityManager.QueueAndWaitUpdateWorkItem(() =>
            {
                m_oExtension.ProxyUnit.SpecificExtensionXml = m_oExtension.DeviceExtensionDescriptor.XmlData;
                if (!m_oExtension.DSProxy.EntityManager.SafeUpdateDS())
                {
                    Trace("Updating unit specific extension information failed [" + source + "]");
                }
            });
        }

        /// <summary>
        /// Walks each device of the unit, then each access point that is a door with a set door id,
        /// then each door behavior, and takes the first REX behavior it finds; entities that
        /// resolve to null are skipped.
        /// </summary>
        internal static bool RexUnlocksDoor(IDatastoreProxy proxy, IBOAccessControlUnit boUnit)
        {
            var doorRexBehavior = (from deviceGuid in boUnit.Devices
                                   select new { deviceGuid, boDevice = proxy.EntityManager.GetEntity<IBODevice>(deviceGuid) } into b
                                   where b.boDevice != null
                                   from apGuid in b.boDevice.AccessPoint
                                   select new { b, apGuid } into b
                                   select new { b, boAccessPoint = proxy.EntityManager.GetEntity<IBOAccessPoint>(b.apGuid) } into b
                                   where b.boAccessPoint != null && b.boAccessPoint.AccessPointType == AccessPointType.Door && b.boAccessPoint.Door != Guid.Empty
                                   select new { b, boDoor = proxy.EntityManager.GetEntity<IBODoor>(b.boAccessPoint.Door) } into b
                                   where b.boDoor != null
                                   from behavior in b.boDoor.Behaviors
                                   select new { b, behavior } into b
                                   where b.behavior.BehaviorType == BehaviorType.REX
                                   select b.behavior).FirstOrDefault();

            // With no REX behavior found the result is true; for example, one REX behavior with
            // Active false gives false, and only the first match found is ever checked.
            return doorRexBehavior == null || doorRexBehavior.Active;
        }

        /// <summary>
        /// The three checks must all pass: the unit has an elevator id, pre-index and reload
        /// commands are configured, and the schedules include an elevator unlock type.
        /// </summary>
        private bool IsIOLinkerOnPreindexRestartRequired()
        {
            if (ProcessingBase.GetUnitsElevatorId(m_boUnit) == Guid.Empty)
            {
                // Not an elevator control.
                return false;
            }

            if (!VertXConfiguration.Config.UsePreIndexAndReloadDbCommands)
            {
                // It was not necessary before.
                return false;
            }

            if (!m_configManager.ScheduleConfig.HasSchedulesOfType(ScheduleOwner.ElevatorUnlockSchedule))
            {
                // No control has a floor unlock schedule.
                return false;
            }

            return true;
        }

        private void DoForceRestartTasks(ISet<GatewayTask> tasksToBeRestarted)
        {
            // Clearing first means the set ends with exactly these six tasks, whatever the save
            // steps or the forced IOLinker step had added.
            tasksToBeRestarted.Clear();
            tasksToBeRestarted.Add(GatewayTask.PCMaintenance);
            tasksToBeRestarted.Add(GatewayTask.Matrix);
            tasksToBeRestarted.Add(GatewayTask.Door);
            tasksToBeRestarted.Add(GatewayTask.NoticeManager);
            tasksToBeRestarted.Add(GatewayTask.IOLinker);
            tasksToBeRestarted.Add(GatewayTask.PullRead);
        }
    }
}
