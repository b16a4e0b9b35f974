/*
 * Drives one VertX output point (a door lock relay or an elevator floor output) in response to
 * access-control commands: access grants, schedule unlocks, maintenance (promiscuous) mode, unlock
 * overrides, and grant-time and relock-delay settings. Each command ends up as a call on the
 * parent ExtensionBase, usually SetCommandOutputFunction with the descriptor's interface ID and a
 * function code, or an EEPROM write. Three flags, m_fPromiscuous, m_fUnlockedBySchedule and
 * m_fCommandedActivation, are shared by the command methods and decide which of them may change
 * the output. Related doors, readers and elevators are found by walking the datastore proxy's
 * entities and matching on the descriptor's UniqueID. The constructor subscribes to the task
 * manager's OnTaskStarted event, and Dispose unsubscribes and releases the timer and debounce
 * objects.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.Inputs;

using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.Common.Interfaces.XmlBusinessObject;
using Lantedor.Sentinel.DeviceExtension;

using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CallType = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.ExtensionBase.CallType;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    /// <summary>
    /// One instance exists per output descriptor. All hardware access goes through m_extension,
    /// which Dispose sets to null.
    /// </summary>
    public class OutputExtension : OutputExtensionBase, IOutputExtensionElevatorFreeAccess, IDisposable
    {
        /// <summary>
        /// Output-state values passed as the last-but-one argument of SetCommandOutputFunction
        /// together with the descriptor's FunctionCode; PrivateSetOutputState sends only ON and
        /// OFF.
        /// </summary>
        public const Int32 OUTPUT_STATE_TIMED = 2;
        public const Int32 OUTPUT_STATE_ON = 1;
        public const Int32 OUTPUT_STATE_OFF = 0;

        /// <summary>
        /// Values sent with RequestPinCode, AccessModeCode and GrantCode in GrantAccess; GRANT has
        /// the same value as OUTPUT_STATE_TIMED.
        /// </summary>
        private const Int32 NORMAL_GRANT_TIME = 0;
        private const Int32 EXTENDED_GRANT_TIME = 1;
        private const Int32 GRANT = 2;
        
        private OutputDescriptor m_descriptor;
        private ExtensionBase m_extension;
        private readonly TimeSpan InfiniteTimeSpan = TimeSpan.FromMilliseconds(-1.0);
        private bool m_fUnlockedBySchedule;
        /// <summary>
        /// Cached grant periods that SetDoorGrantTimesAsync compares against. Because the extended
        /// default is -1 ms and any requested time gives 0 ms or more, the first call that reaches
        /// the comparison always counts as a change.
        /// </summary>
        private TimeSpan m_normalGrantPeriod = TimeSpan.FromSeconds(5.0);
        private TimeSpan m_extendedGrantPeriod = TimeSpan.FromMilliseconds(-1.0);
        /// <summary>
        /// While true, GrantAccess returns at once, SetOutputState is ignored, a schedule relock is
        /// skipped, and PrivateSetOutputState and PrivateSetMaintenanceModeLogicalInput send
        /// nothing.
        /// </summary>
        private bool m_fPromiscuous;
        private readonly ExtensionBase m_oParent;
        /// <summary>
        /// Created on first use by the elevator branch of GrantAccess, so outputs that never need
        /// the elevator reset never allocate a timer.
        /// </summary>
        private Lazy<System.Threading.Timer> m_resetOutputTimer;
        /// <summary>
        /// Kicked when the gateway reports SyncComplete.
        /// </summary>
        private readonly TamperDebounce m_oTamperDebounceOnTaskRestart;

        public ExtensionBase BaseParent => m_extension;
        public override IOutput Descriptor => m_descriptor;

        /// <summary>
        /// Holds the last fActive accepted by SetOutputState. While it is true, the end of an
        /// unlock schedule does not turn the output off. SetPromiscuousMode clears it.
        /// </summary>
        private bool m_fCommandedActivation;

        public bool UnlockedBySchedule
        {
            // Reading this returns the stored flag, which can differ from the relay when lockdown,
            // maintenance mode or the first-person rule blocked the output change.
            get => m_fUnlockedBySchedule;

            set
            {
                // don't set unless this thing has changed ...
                if (m_fUnlockedBySchedule == value)
                {
                    // Returning on an unchanged value means repeated schedule notifications send
                    // no further commands.
                    return;
                }

                // check if the first person rule is enabled
                // if it is enabled, the Microservice will take care of the door locking / unlocking
                // the FP state is only saved in the outputExtension here, not in the proxy (instead it is saved in the microservice database)
                if (!FirstPersonRuleIsEnabled())
                {
                    // One timestamp is shared by the output command so that the raised state
                    // change and the command carry the same time.
                    DateTime utcNow = DateTime.UtcNow;

                    // Only an explicit false for ElevatorFreeAccessOnNormallyOpen inverts the
                    // drive. For example, value true with false gives an OFF command, while null
                    // (a lock) or true sends ON.
                    bool outputState = value;
                    if(ElevatorFreeAccessOnNormallyOpen != null)
                    {
                        if (!(bool)ElevatorFreeAccessOnNormallyOpen)
                        {
                            outputState = !value;
                        }
                    }
                    if (value)
                    {
                        // During lockdown a schedule unlock sends nothing, but the flag is still
                        // stored below, so the schedule is remembered.
                        if (!m_extension.ConfigManager.ScheduleConfig.Lockdown)
                        {
                            PrivateSetOutputState(outputState, utcNow);

                            // Only set the reader LEDs here when the device is a lock
                            if (ElevatorFreeAccessOnNormallyOpen == null)
                            {
                                SetReaderLed(value);
                            }
                        }
                    }
                    else if (!m_fPromiscuous && !m_fCommandedActivation)
                    {
                        // Relocking at the end of the schedule happens only when neither
                        // maintenance mode nor a commanded activation is holding the output.
                        PrivateSetOutputState(outputState, utcNow);

                        // Only set the reader LEDs here when the device is a lock
                        if (ElevatorFreeAccessOnNormallyOpen == null)
                        {
                            SetReaderLed(value);
                        }
                    }
                }
                
                // Stored even when the first-person rule or lockdown skipped the output change, so
                // GrantAccess, SetOutputState and the maintenance-mode exit see the schedule
                // state.
                m_fUnlockedBySchedule = value;
            }
        }

        /// <summary>
        /// Maintenance mode is driven through a logical input on the controller rather than through
        /// the relay command used elsewhere.
        /// </summary>
        public override void SetPromiscuousMode(Guid doorGuid, bool isPromiscuous)
        {
            // When IO linking is skipped for maintenance mode, the reader LEDs are set here
            // directly.
            if (VertXConfiguration.Config.SkipIOLinkingForMaintenanceMode)
            {
                SetReaderLed(isPromiscuous);
            }

            // A commanded activation is forgotten on every mode change, so a later schedule relock
            // is not held back by it.
            m_fCommandedActivation = false;

            var dateTime = DateTime.UtcNow;
            if (isPromiscuous)
            {
                // The logical input is set before m_fPromiscuous becomes true, because
                // PrivateSetMaintenanceModeLogicalInput sends nothing once that flag is set.
                PrivateSetMaintenanceModeLogicalInput(true, dateTime);

                m_fPromiscuous = isPromiscuous;
                m_descriptor.Promiscuous = isPromiscuous;
            }
            else
            {
                // The flag is cleared before the call below so that the logical-input call is not
                // blocked.
                m_fPromiscuous = false;
                m_descriptor.Promiscuous = isPromiscuous;

                // While an unlock schedule is active, the maintenance logical input is left on
                // when leaving maintenance mode.
                if (!m_fUnlockedBySchedule)
                {
                    PrivateSetMaintenanceModeLogicalInput(false, dateTime);
                }
            }
        }

        public override Boolean PromiscuousMode => m_fPromiscuous;

        /// <summary>
        /// Null when no unlock override is active; otherwise it holds the active override's
        /// IsUnlocking value.
        /// </summary>
        public bool? UnlockedByOverride { get; private set; }

        public OutputExtension(ExtensionBase oExtension, OutputDescriptor oDescriptor, IOutPortOfExtensionEvents eventTargets)
            :
            base(oExtension.EventTarget, oDescriptor.UniqueID)
        {
            m_oParent = oExtension;
            Lantedor.Guard.ArgumentNotNull(oExtension, "oExtension");
            Lantedor.Guard.ArgumentNotNull(oDescriptor, "oDescriptor");
            Lantedor.Guard.ArgumentNotNull(eventTargets, "eventTargets");
            m_extension = oExtension;
            m_descriptor = oDescriptor;

            try
            {
                // The initial maintenance state is read from the door's Promiscuous behavior only
                // when the unit has a GUID. Any exception during the lookup is swallowed and
                // leaves the flag false.
                if (m_extension.UnitGuid != System.Guid.Empty)
                {

                    var door = GetAssociatedDoor(AccessPointType.LocalRelay);

                    m_fPromiscuous = door?.Behaviors?.FirstOrDefault(b => b.BehaviorType == BehaviorType.Promiscuous)?.Active ?? false;
                }
            }
            catch (Exception)
            {

            }

            // Runs after the descriptor is assigned because the lookup matches doors by
            // m_descriptor.UniqueID.
            SetGrantTimesFromProxy();

            m_oTamperDebounceOnTaskRestart = new TamperDebounce(VertXConfiguration.Config.TamperDebounceAfterRestartTimeout);

            // Created with infinite due time and period, so the callback never fires until
            // GrantAccess calls Change.
            m_resetOutputTimer = new System.Lazy<System.Threading.Timer>(() => new System.Threading.Timer(
                OnResetOutputOnElevator, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite));

            // Removed again in Dispose.
            oExtension.VertXTaskManager.OnTaskStarted += VertXWrapper_OnTaskStarted;
        }

        /// <summary>
        /// Walks the unit's doors and rebuilds an OutputDescriptor from the device XML of each
        /// local-relay access point. The first door with a descriptor whose UniqueID matches this
        /// output supplies the grant times. If no door matches, the cached defaults stay as they
        /// are.
        /// </summary>
        private void SetGrantTimesFromProxy()
        {
            var doorIds = m_extension?.ProxyUnit?.Doors;
            if (doorIds != null)
            {
                foreach (var doorId in doorIds)
                {
                    var door = m_extension?.Proxy?.EntityManager?.GetEntity<IBODoor>(doorId);
                    if (door != null)
                    {
                        uint normalGrantTime = door.NormalGrantTime;
                        uint extendedGrantTime = door.ExtendedGrantTime;
                        OutputDescriptor matchingDescriptor = door.Children
                            .Select(g => m_extension?.Proxy?.EntityManager?.GetEntity<IBOAccessPoint>(g))
                            .Where(boEntity => boEntity != null && boEntity.AccessPointType == AccessPointType.LocalRelay && boEntity.Device != Guid.Empty)
                            .Select(boAp => m_extension?.Proxy?.EntityManager?.GetEntity<IBODevice>(boAp.Device))
                            .Where(boDevice => boDevice != null)
                            .Select(boDevice => new OutputDescriptor { XmlData = boDevice.XmlData })
                            .Where(desc => desc.UniqueID == m_descriptor.UniqueID)
                            .FirstOrDefault();

                        if (matchingDescriptor != null)
                        {
                            // The returned task is not awaited; its only await is on
                            // Task.FromResult, so the work has finished when the call returns.
                            SetDoorGrantTimesAsync(normalGrantTime, extendedGrantTime);
                            return;
                        }
                    }
                }
            }
        }

        public override void GrantAccess(GrantAccessArguments request)
        {
            // Grants are ignored in maintenance mode, and no state change is raised.
            if (m_fPromiscuous)
            {
                return;
            }

            DateTime dateTime = request.Timestamp;
            // When the schedule holds the door unlocked and there is no lockdown, nothing is sent
            // and no state change is raised.
            if (m_fUnlockedBySchedule && !m_extension.GetScheduleConfigLockdown())
            {
                // currently unlocked by schedule. Keep it unlocked.
            }
            else
            {
                // A non-negative AccessModeCode selects the three-command sequence on request-pin,
                // access-mode and grant outputs; a negative code selects a single grant command on
                // FunctionCode.
                var hasRequestPinOutput = m_descriptor.AccessModeCode >= 0;
                if (request.IsExtended)
                {
                    if (hasRequestPinOutput)
                    {
                        //Section 2: REX Pin Set to Unlock Egress Forever
                        m_extension.SetCommandOutputFunction(m_descriptor.InterfaceID, m_descriptor.RequestPinCode, NORMAL_GRANT_TIME, CallType.NonBlocking);
                        //Section 3: Access Mode to Open
                        m_extension.SetCommandOutputFunction(m_descriptor.InterfaceID, m_descriptor.AccessModeCode, EXTENDED_GRANT_TIME, CallType.NonBlocking);
                        //Section 4: Start the Extended Grant Time
                        m_extension.SetCommandOutputFunction(m_descriptor.InterfaceID, m_descriptor.GrantCode, GRANT, CallType.NonBlocking);
                    }
                    else
                    {
                        // For an output without these codes, extended and normal grants send the
                        // same GRANT command.
                        m_extension.SetCommandOutputFunction(m_descriptor.InterfaceID, m_descriptor.FunctionCode, GRANT, CallType.NonBlocking);
                    }
                    
                }
                else
                {
                    if (hasRequestPinOutput)
                    {
                        //Section 2: REX Pin set to Unlock Egress Forever
                        m_extension.SetCommandOutputFunction(m_descriptor.InterfaceID, m_descriptor.RequestPinCode, NORMAL_GRANT_TIME, CallType.NonBlocking);
                        //Section 3: Access Mode to Normal
                        m_extension.SetCommandOutputFunction(m_descriptor.InterfaceID, m_descriptor.AccessModeCode, NORMAL_GRANT_TIME, CallType.NonBlocking);
                        //Section 4: Start the Normal Grant Time
                        m_extension.SetCommandOutputFunction(m_descriptor.InterfaceID, m_descriptor.GrantCode, GRANT, CallType.NonBlocking);
                    }
                    else if (ShouldResetStateForElevatorOutput())
                    {
                        // NormalGrantTime is in seconds; 5 becomes 5000 ms. The output is switched
                        // OFF now and the one-shot timer calls OnResetOutputOnElevator after that
                        // delay to switch it back ON.
                        var normalGrantTimeMs = (int)(m_descriptor.NormalGrantTime) * 1000;
                        m_extension.ExposedLogger.TraceDebug($"Elevator output will be set to OFF by the access manager [I {m_descriptor.InterfaceID}, FC {m_descriptor.FunctionCode}], and then wait for {normalGrantTimeMs}ms");
                        m_extension.SetCommandOutputFunction(m_descriptor.InterfaceID, m_descriptor.FunctionCode, OUTPUT_STATE_OFF, CallType.NonBlocking);
                        // Change restarts the countdown, so a second grant before the timer fires
                        // pushes the reset back by a full grant time.
                        m_resetOutputTimer.Value.Change(normalGrantTimeMs, System.Threading.Timeout.Infinite);
                    }
                    else
                    {
                        m_extension.SetCommandOutputFunction(m_descriptor.InterfaceID, m_descriptor.FunctionCode, GRANT, CallType.NonBlocking);
                    }
                }
                
                RaiseActivationStateChanged(false, dateTime);
            }
        }

        /// <summary>
        /// Denials leave the output untouched.
        /// </summary>
        public override void DenyAccess(DateTime datetimeEvent, Guid doorGuid, AccessPointSide side)
        {
        }

        /// <summary>
        /// The reason argument is not used. Commands arriving during maintenance mode or a schedule
        /// unlock are dropped, and m_fCommandedActivation keeps its old value.
        /// </summary>
        public override void SetOutputState(Boolean fActive, DateTime datetimeEvent, OutputStateChangeReason reason)
        {
            if (!m_fPromiscuous && !m_fUnlockedBySchedule)
            {
                m_fCommandedActivation = fActive;
                PrivateSetOutputState(fActive, datetimeEvent);
            }
        }

        /// <summary>
        /// Goes through the property so that all of its checks apply.
        /// </summary>
        public override void SetUnlockedBySchedule(Boolean unlockedBySchedule)
        {
            UnlockedBySchedule = unlockedBySchedule;
        }

        /// <summary>
        /// Reports success without sending anything to the hardware.
        /// </summary>
        public override async Task<Boolean> SetNormallyOpenAsync(Boolean fNormallyOpen)
        {
            return await Task.FromResult(true);
        }

        public override async Task<Boolean> SetDoorGrantTimesAsync(UInt32 standardTime, UInt32 extendedTime)
        {
            var bSuccess = true;
            // Both times are capped at 1620 s; 1620 s is 1620000 ms, which is 64800 in the 25 ms
            // units used below, so the result fits a ushort and stays below the 65535 unset
            // marker.
            if (standardTime > 1620)
            {
                standardTime = 1620;
            }
            if (extendedTime > 1620)
            {
                extendedTime = 1620;
            }

            // An EEPROM address or cached value equal to this marks a field as absent.
            const ushort eepromUnsetValue = 65535;

            var modDescriptor = m_descriptor.EvoModule;
            // Outputs with no Evo module, or on group 1 of an EvoLocalIO module, get the write;
            // for any other module the method returns true without changing anything.
            bool isValidEvoForEepromField = modDescriptor != null && modDescriptor.ModuleType == EdgeEvoModuleType.EvoLocalIO && modDescriptor.Group == 1;
            bool canSetEepromValue = modDescriptor == null || isValidEvoForEepromField;

            if (canSetEepromValue)
            {
                // Set grant time in local relay.
                var newNormalGrantTimeMs = (int)standardTime * 1000;
                var newExtendedGrantTimeMs = (int)extendedTime * 1000;

                // The hardware is written only when the requested times differ from the cached
                // periods.
                if (m_normalGrantPeriod.TotalMilliseconds != newNormalGrantTimeMs || 
                    m_extendedGrantPeriod.TotalMilliseconds != newExtendedGrantTimeMs)
                {
                    // The cache is updated before the hardware write, so after a failed write a
                    // repeat call with the same values skips the write and returns true.
                    m_normalGrantPeriod = TimeSpan.FromMilliseconds(newNormalGrantTimeMs);
                    m_extendedGrantPeriod = TimeSpan.FromMilliseconds(newExtendedGrantTimeMs);

                    try
                    {
                        // Expander8 boards take a relay timer in milliseconds for the normal
                        // period only; the extended period is not sent to them.
                        if (m_descriptor.Board == BoardType.Expander8)
                        {
                            var nResult = m_extension.SetLocalRelayTimer(m_descriptor.FunctionCode, (int)m_normalGrantPeriod.TotalMilliseconds);
                            // A result of zero counts as success.
                            bSuccess = nResult == 0;
                        }
                        else
                        {
                            bool updatedLatches = false;
                            // The EEPROM fields hold 25 ms units; 5 s is 5000 ms, which gives 200.
                            ushort standardGrantTime = Convert.ToUInt16(m_normalGrantPeriod.TotalMilliseconds / 25.0);
                            ushort extendedGrantTime = Convert.ToUInt16(m_extendedGrantPeriod.TotalMilliseconds / 25.0);

                            var descriptor = (Descriptor)m_extension.DeviceExtensionDescriptor;
                            {
                                //Standard
                                ushort eepromAddress = m_descriptor.EEPROMAddress_NormalGrantTime;
                                if (eepromAddress != eepromUnsetValue)
                                {
                                    // A missing cached setting is treated as the unset marker, so
                                    // the write goes ahead, because a converted value can be 64800
                                    // at most.
                                    if (!descriptor.TryGetEEPROMSetting(m_descriptor.Board, m_descriptor.InterfaceID, eepromAddress, out ushort eepromValue, out _))
                                    {
                                        eepromValue = eepromUnsetValue;
                                    }

                                    if (eepromValue != standardGrantTime)
                                    {
                                        m_extension.ExposedLogger.TraceDebug($"[OutputExtension.SetDoorGrantTimes] Setting the normal grant time in the descriptor to {standardGrantTime} (interfaceID={m_descriptor.InterfaceID}, eeprom addr={eepromAddress})");
                                        m_extension.SetEEPROM(m_descriptor.InterfaceID, eepromAddress, standardGrantTime);
                                        // Writing only on a mismatch avoids EEPROM writes and
                                        // descriptor-updated events when the cached value already
                                        // matches.
                                        updatedLatches = true;
                                    }
                                }
                            }
                            {
                                //Extended
                                ushort eepromAddress = m_descriptor.EEPROMAddress_ExtendedGrantTime;
                                if (eepromAddress != eepromUnsetValue)
                                {
                                    if (!descriptor.TryGetEEPROMSetting(m_descriptor.Board, m_descriptor.InterfaceID, eepromAddress, out ushort eepromValue, out _))
                                    {
                                        eepromValue = eepromUnsetValue;
                                    }

                                    if (eepromValue != extendedGrantTime)
                                    {
                                        m_extension.ExposedLogger.TraceDebug($"[OutputExtension.SetDoorGrantTimes] Setting the extended grant time in the descriptor to {extendedGrantTime} (interfaceID={m_descriptor.InterfaceID}, eeprom addr={eepromAddress})");
                                        m_extension.SetEEPROM(m_descriptor.InterfaceID, eepromAddress, extendedGrantTime);
                                        updatedLatches = true;
                                    }
                                }
                            }
                            // The descriptor-updated event is raised once even when both fields
                            // were written.
                            if (updatedLatches)
                            {
                                m_extension.RaiseExtensionDescriptorUpdated();
                            }
                        }
                    }
                    catch
                    {
                        // Any exception from the relay timer, the EEPROM writes or the event only
                        // turns the result into false.
                        bSuccess = false;
                    }
                }
            }

            return await Task.FromResult(bSuccess);
        }

        /// <summary>
        /// Stored in the MinOpenTime EEPROM field in the same 25 ms units, with the same 1620 s
        /// cap; for example 3 s gives 3000 / 25 = 120. There is no Evo module check and no
        /// Expander8 branch, and the result is always true.
        /// </summary>
        public override async Task<bool> SetDoorRelockDelayAsync(uint doorRelockDelay)
        {

            if (doorRelockDelay > 1620)
            {
                doorRelockDelay = 1620;
            }
            // After the cap, doorRelockDelay * 1000 is at most 1620000, so the unsigned product
            // cannot overflow.
            ushort newDoorRelockDelay = Convert.ToUInt16((doorRelockDelay * 1000) / 25.0);

            ushort eepromAddress = m_descriptor.EEPROMAddress_MinOpenTime;
            var descriptor = (Descriptor)m_extension.DeviceExtensionDescriptor;
            // Outputs without this EEPROM field are left untouched.
            if (eepromAddress != 65535)
            {
                if (!descriptor.TryGetEEPROMSetting(m_descriptor.Board, m_descriptor.InterfaceID, eepromAddress, out ushort eepromValue, out _))
                {
                    eepromValue = 65535;
                }
                if (eepromValue != newDoorRelockDelay)
                {
                    m_extension.ExposedLogger.TraceDebug($"[OutputExtension.SetDoorRelockDelay] Setting the door relock delay in the descriptor to {newDoorRelockDelay} (interfaceID={m_descriptor.InterfaceID}, eeprom addr={eepromAddress})");
                    m_extension.SetEEPROM(m_descriptor.InterfaceID, eepromAddress, newDoorRelockDelay);
                    m_extension.RaiseExtensionDescriptorUpdated();
                }
            }

            return await Task.FromResult(true);
        }

        public override async Task<bool> SetOfflineAutoUnlockScheduleAsync(Guid doorGuid,
            List<Guid> lstUnlockCoverages, List<Guid> lstExceptionCoverages, IDoorAutoUnlockOverride unlockOverride)
        {
            var dateTimeUtc = DateTime.UtcNow;
            var skipIolForUnlockSchedule = VertXConfiguration.Config.SkipIOLInkingForUnlockScheduleOverride;

            // Completed by the extension's callback with its own result, which becomes the value
            // this method returns.
            var setOfflineAutoUnlockTask = new System.Threading.Tasks.TaskCompletionSource<bool>();
            // The schedule goes to the extension only when there is an override or at least one
            // unlock coverage and IO linking is not skipped; otherwise the task completes with
            // true at once.
            if ((unlockOverride != null || lstUnlockCoverages.Count > 0) && !skipIolForUnlockSchedule)
            {
                m_extension.SetAutoUnlockSchedule(m_extension.DSProxy, (extens, ret) => setOfflineAutoUnlockTask.SetResult(ret), lstUnlockCoverages, lstExceptionCoverages, unlockOverride, this);
            }
            else
            {
                setOfflineAutoUnlockTask.SetResult(true);
            }

            if (unlockOverride != null)
            {
                // An override counts as active when the current time lies within StartTime and
                // EndTime, both ends included; an active override drives the relay and LEDs
                // directly.
                if (unlockOverride.StartTime <= dateTimeUtc && unlockOverride.EndTime >= dateTimeUtc)
                {
                    UnlockedByOverride = unlockOverride.IsUnlocking;
                    PrivateSetOutputState(unlockOverride.IsUnlocking, dateTimeUtc);
                    SetReaderLed(unlockOverride.IsUnlocking);
                }
                else
                {
                    UnlockedByOverride = null;

                    // With IO linking skipped, the output falls back to maintenance mode or the
                    // schedule; for example, with neither active it is turned OFF.
                    if (skipIolForUnlockSchedule)
                    {
                        bool state = PromiscuousMode || UnlockedBySchedule;
                        PrivateSetOutputState(state, dateTimeUtc);
                        SetReaderLed(state);
                    }
                }
            }
            else
            {
                UnlockedByOverride = null;
                if (skipIolForUnlockSchedule)
                {
                    var state = PromiscuousMode || UnlockedBySchedule;
                    PrivateSetOutputState(state, dateTimeUtc);
                    SetReaderLed(state);
                }
            }
            // Local output changes are made before this await, so they do not wait for the
            // extension's result.
            return await setOfflineAutoUnlockTask.Task;
        }

        /// <summary>
        /// Reader LEDs follow the lock state only for readers on the same door as this output.
        /// </summary>
        private void SetReaderLed(bool active)
        {
            var readersAssociatedToLock = GetReadersAssociatedToLock();
            if (readersAssociatedToLock != null)
            {
                foreach (var readerAssociatedToLock in readersAssociatedToLock)
                {
                    readerAssociatedToLock.SetReaderLed(active);
                }
            }
        }

        public override async Task<Boolean> ClearOfflineAutoUnlockScheduleAsync(Guid doorGuid)
        {
            var clearOfflineAutoUnlockTask = new System.Threading.Tasks.TaskCompletionSource<bool>();
            // The override is cleared locally without waiting for the extension's callback.
            m_extension.ClearUnlockSchedule((extens, ret) => clearOfflineAutoUnlockTask.SetResult(ret), this);
            UnlockedByOverride = null;

            // Same fallback as in SetOfflineAutoUnlockScheduleAsync: the output returns to the
            // maintenance or schedule state.
            if (VertXConfiguration.Config.SkipIOLInkingForUnlockScheduleOverride)
            {
                bool state = PromiscuousMode || UnlockedBySchedule;
                PrivateSetOutputState(state, DateTime.UtcNow);
                SetReaderLed(state);
            }
            return await clearOfflineAutoUnlockTask.Task;
        }

        /// <summary>
        /// The body is empty, so the calls from GrantAccess and the Private* setters raise nothing
        /// from this class.
        /// </summary>
        public override void RaiseActivationStateChanged(Boolean fNormal, DateTime datetimeEvent) // called by extension
        {
        }

        /// <summary>
        /// Settings passed here are not applied and the callback is not called.
        /// </summary>
        public void ApplySettings(VoidDelegate<IOutputExtension, Boolean> pfCallback, string xmlData)
        {
        }

        #region IDisposable Support
        /// <summary>
        /// Lets Dispose run more than once, with only the first call releasing anything.
        /// </summary>
        private bool m_disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    m_oTamperDebounceOnTaskRestart?.Dispose();
                    // The timer is disposed only if it was created, so disposing does not create
                    // it just to destroy it.
                    if (m_resetOutputTimer != null && m_resetOutputTimer.IsValueCreated)
                    {
                        m_resetOutputTimer.Value.Dispose();
                    }

                    m_resetOutputTimer = null;

                    if (m_extension != null && m_extension.VertXTaskManager != null)
                    {
                        // Unsubscribing stops the task manager from calling into a disposed
                        // instance.
                        m_extension.VertXTaskManager.OnTaskStarted -= VertXWrapper_OnTaskStarted;
                    }
                    // After this, methods that use m_extension without a null check fail.
                    m_extension = null;
                }
                m_disposed = true;
            }
        }
        #endregion

        /// <summary>
        /// Builds the tamper source ID. Interface 32 is always reported as Expander8, whatever the
        /// descriptor's board. For example, InternalRelays with interface 5 gives "InternalRelays
        /// [05]", Evo200 gives just "Evo200", and any board not listed gives an empty string.
        /// </summary>
        internal string GetUniqueId(int interfaceId)
        {
            var id = String.Empty;

            var board = interfaceId == 32 ? BoardType.Expander8 : m_descriptor.Board;
            switch (board)
            {
                case BoardType.InternalRelays:
                case BoardType.ExpanderMicro:
                case BoardType.Evo125:
                    id = $"{board} [{interfaceId:d2}]";
                    break;
                case BoardType.Expander8:
                case BoardType.Evo200:
                case BoardType.EvoX300:
                    id = board.ToString();
                    break;
            }

            return id;
        }

        /// <summary>
        /// Adds the board-based ID to the base tamper handling.
        /// </summary>
        public void OnTamper(DateTime dateTamper, Int32 interfaceId)
        {
            base.OnTamper(dateTamper, GetUniqueId(interfaceId));
        }

        /// <summary>
        /// Sends ON or OFF on FunctionCode. It sends nothing while in maintenance mode or after the
        /// extension is disposed.
        /// </summary>
        internal void PrivateSetOutputState(Boolean fActive, DateTime datetimeEvent)
        {
            if (!m_fPromiscuous)
            {
                try
                {
                    if (m_extension.IsDisposed)
                        return;

                    if (fActive)
                    {
                        m_extension.SetCommandOutputFunction(m_descriptor.InterfaceID, m_descriptor.FunctionCode, OutputExtension.OUTPUT_STATE_ON, CallType.NonBlocking);
                    }
                    else
                    {
                        m_extension.SetCommandOutputFunction(m_descriptor.InterfaceID, m_descriptor.FunctionCode, OutputExtension.OUTPUT_STATE_OFF, CallType.NonBlocking);
                    }
                }
                catch (NullReferenceException) // This is to handle in case the thread was disposed. The extension should not access anything, but will try to for `m_extension` if this theard gets triggered.
                {
                    if (m_extension.IsDisposed)
                        return;

                    throw;
                }
                // fNormal is the inverse of fActive, so an active output is reported as not
                // normal.
                RaiseActivationStateChanged(!fActive, datetimeEvent);
            }
        }

        internal void PrivateSetMaintenanceModeLogicalInput(Boolean fActive, DateTime datetimeEvent)
        {
            if (!m_fPromiscuous)
            {
                try
                {
                    if (m_extension.IsDisposed)
                        return;

                    uint interfaceId = m_descriptor.InterfaceID;
                    // The logical input ID is derived from the interface and the lock's index on
                    // it, so each lock has its own maintenance-mode input.
                    uint lockIndex = DoorHelper.GetDoorLockIndex(m_descriptor);
                    uint logicalInputId = m_extension.GetMaintenanceModeLogicalId(interfaceId, lockIndex);
                    m_extension.SetLogicalInput(logicalInputId, fActive);
                }
                catch (NullReferenceException) // This is to handle in case the thread was disposed. The extension should not access anything, but will try to for `m_extension` if this thread gets triggered.
                {
                    if (m_extension.IsDisposed)
                        return;

                    throw;
                }
                // Raised only when the logical input was set; the disposed path returns before
                // this.
                RaiseActivationStateChanged(!fActive, datetimeEvent);
            }
        }

        /// <summary>
        /// Determines whether the access manager is the one responsible for deactivating the
        /// elevator output so that it doesn't trip the elevator dispatch tracker sensor.
        /// </summary>
        private Boolean ShouldResetStateForElevatorOutput()
        {
            // Without a formatter or a unit, the output is never treated as an elevator output,
            // and GrantAccess falls through to a plain grant.
            IDeviceSpecificXMLFormatter deviceFormatter = m_extension.DeviceExtensionDescriptor;
            IBOAccessControlUnit proxyUnit = m_extension.ProxyUnit;

            if (deviceFormatter == null || proxyUnit == null)
                return false;

            // Follows the chain elevators with free access on normal output, their floor-output
            // access points, the output devices, and the parsed descriptors; the result is true
            // when any descriptor's UniqueID matches this output.
            return proxyUnit.Elevators.Select(elevatorId => m_extension.Proxy.EntityManager.GetEntity<IBOElevator>(elevatorId))
                .Where(elevator => elevator != null && elevator.IsFreeAccessOnNormalOutput)
                .Select(elevator => elevator.Children)
                .SelectMany(list => list)
                .Select(elevatorChildId => m_extension.Proxy.EntityManager.GetEntity<IBOAccessPoint>(elevatorChildId))
                .Where(childAccessPoint => childAccessPoint != null && childAccessPoint.AccessPointType == AccessPointType.FloorOutput)
                .Select(floorOutputChild => floorOutputChild.Device)
                .Select(floorDeviceId => m_extension.Proxy.EntityManager.GetEntity<IBODevice>(floorDeviceId))
                .Where(floorDevice => floorDevice != null && floorDevice.DeviceType == DeviceType.Output)
                .Select(floorDevice => deviceFormatter.BuildDeviceFromXml(floorDevice.XmlData, typeof(IOutput)) as IOutput)
                .Where(output => output != null)
                .Any(output => output.UniqueID.Equals(m_descriptor.UniqueID));
        }

        /// <summary>
        /// Returns a collection of the readers associated to the lock.
        /// </summary>
        private IEnumerable<ReaderExtension> GetReadersAssociatedToLock()
        {
            // Resolves the lock's device, then the first door containing it, then that door's
            // reader devices. Each stage runs only if the previous one found something, so the
            // result is an empty list rather than null when any stage fails.
            var readers = new List<ReaderExtension>();
            var readerUniqueIds = new List<string>();
            IBODevice associatedDevice = null;
            IBODoor associatedDoor = null;

            IDeviceSpecificXMLFormatter deviceFormatter = m_extension.DeviceExtensionDescriptor;
            IBOAccessControlUnit proxyUnit = m_extension.ProxyUnit;

            if (deviceFormatter != null && proxyUnit != null)
            {
                // Get device corresponding to this lock
                foreach (var deviceId in proxyUnit.Devices)
                {
                    IBODevice proxyDevice = m_extension.Proxy.EntityManager.GetEntity<IBODevice>(deviceId);
                    if (proxyDevice != null && proxyDevice.DeviceType == DeviceType.Output)
                    {
                        IOutput proxyOutput = deviceFormatter.BuildDeviceFromXml(proxyDevice.XmlData, typeof(IOutput)) as IOutput;
                        if (proxyOutput != null && proxyOutput.UniqueID.Equals(m_descriptor.UniqueID))
                        {
                            associatedDevice = proxyDevice;
                            // Only the first device with a matching UniqueID is used.
                            break;
                        }
                    }
                }

                // Get door corresponding to the lock
                if (associatedDevice != null)
                {
                    foreach (var doorId in proxyUnit.Doors)
                    {
                        var proxyDoor = m_extension.Proxy.EntityManager.GetEntity<IBODoor>(doorId);
                        if (proxyDoor != null && proxyDoor.Devices.Contains(associatedDevice.EntityGuid))
                        {
                            associatedDoor = proxyDoor;
                            // Only the first door listing the device is used; readers on other
                            // doors with the same device get no LED update.
                            break;
                        }
                    }
                }

                // Get reader(s) corresponding to the door
                if (associatedDoor != null)
                {
                    foreach( var deviceId in associatedDoor.Devices)
                    {
                        var proxyDevice = m_extension.Proxy.EntityManager.GetEntity<IBODevice>(deviceId);
                        if (proxyDevice != null && proxyDevice.DeviceType == DeviceType.Reader)
                        {
                            var reader = deviceFormatter.BuildDeviceFromXml(proxyDevice.XmlData, typeof(IReader)) as IReader;
                            if (reader != null)
                            {
                                readerUniqueIds.Add(reader.UniqueID);
                            }
                        }
                    }
                }
            }

            // Get readers based on UIDs...
            foreach (var uid in readerUniqueIds)
            {
                // Readers are matched by UniqueID against the extension's reader list; entries
                // that are not ReaderExtension are skipped, and a repeated UID adds the reader
                // again.
                var ReaderExtensions = m_extension.ReaderExtensions;
                if (ReaderExtensions != null)
                {
                    foreach (var reader in ReaderExtensions)
                    {
                        if (reader.Descriptor.UniqueID.Equals(uid))
                        {
                            var extension = reader as ReaderExtension;
                            if (extension != null)
                            {
                                readers.Add(extension);
                            }
                        }
                    }
                }
            }

            return readers;
        }

        /// <summary>
        /// Matches this output among the unit's output devices by parsing each one with the V8
        /// family parser. It returns the door of an access point of the requested type; with no
        /// break, the last matching access point wins. Null is returned when nothing matches.
        /// </summary>
        private IBODoor GetAssociatedDoor(AccessPointType apt)
        {
            IDatastoreProxy proxy = m_extension.Proxy;

            // The unit is fetched again by its GUID, so the device list comes from the entity
            // manager's copy.
            var panel = proxy.EntityManager.GetEntity<IBOAccessControlUnit>(((IBOEntity)m_extension.ProxyUnit).EntityGuid);
            IBODoor associatedDoor = null;
            if (panel != null)
            {
                foreach (var deviceId in panel.Devices)
                {
                    IBODevice proxyDevice = proxy.EntityManager.GetEntity<IBODevice>(deviceId);
                    if (proxyDevice != null && proxyDevice.DeviceType == DeviceType.Output)
                    {
                        var output = DeviceExtensionManager.Instance.GetOutput((Byte)UnitFamily.V8, proxyDevice.XmlData) as OutputDescriptor;
                        if (output != null && output.UniqueID == Descriptor.UniqueID)
                        {
                            foreach (var apId in proxyDevice.AccessPoint)
                            {
                                var accessPoint = proxy.EntityManager.GetEntity<IBOAccessPoint>(apId);
                                if (accessPoint != null && accessPoint.AccessPointType == apt)
                                {
                                    IBODoor proxyDoor = proxy.EntityManager.GetEntity<IBODoor>(accessPoint.Door);
                                    if (proxyDoor != null)
                                    {
                                        associatedDoor = proxyDoor;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return associatedDoor;
        }

        /// <summary>
        /// Returns null when the extension is gone, during lockdown, or when no door is linked
        /// through a local relay.
        /// </summary>
        private IDoorAutoUnlockOverride GetAutoUnlockOverride()
        {
            if (m_extension == null)
            {
                return null;
            }
            if (m_extension.GetScheduleConfigLockdown())
            {
                // Lockdown is hot, ignore the door unlock schedule.
                return null;
            }

            m_extension.Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(((IBOEntity)m_extension.ProxyUnit).EntityGuid);
            return GetAssociatedDoor(AccessPointType.LocalRelay)?.AutoUnlockOverride;
        }

        /// <summary>
        /// Decides whether the schedule setter must leave the relay alone. True only when the door
        /// holding this output has at least one perimeter area with first-in-rule for unlock
        /// schedules enabled.
        /// </summary>
        private bool FirstPersonRuleIsEnabled()
        {
            // Find the door the output is attached to, based on its descriptor
            IBODoor doorForThisOutput = null;

            IDeviceSpecificXMLFormatter deviceFormatter = m_extension.DeviceExtensionDescriptor;
            IBOAccessControlUnit proxyUnit = m_extension.ProxyUnit;
            if (deviceFormatter == null || proxyUnit == null)
                return false;

            foreach (var deviceId in proxyUnit.Devices)
            {
                IBODevice proxyDevice = m_extension.Proxy.EntityManager.GetEntity<IBODevice>(deviceId);
                if (proxyDevice != null && proxyDevice.DeviceType == DeviceType.Output)
                {
                    IOutput proxyOutput = deviceFormatter.BuildDeviceFromXml(proxyDevice.XmlData, typeof(IOutput)) as IOutput;
                    if (proxyOutput != null && proxyOutput.UniqueID.Equals(m_descriptor.UniqueID))
                    {
                        var associatedDevice = proxyDevice;
                        // found the device, now lets find out what door it is attached to:
                        // loop over all the doors to find out if the door contains the device (door has association with device)
                        var doorIds = proxyUnit.Doors;
                        if (doorIds != null)
                        {
                            // SingleOrDefault throws InvalidOperationException if more than one
                            // door lists the device, and that exception leaves the
                            // UnlockedBySchedule setter before the flag is stored.
                            doorForThisOutput = doorIds.Select(doorId => m_extension.Proxy.EntityManager.GetEntity<IBODoor>(doorId))
                                .Where(door => door != null)
                                .Where(door => door.Devices.Contains(associatedDevice.EntityGuid)).SingleOrDefault();

                            if (doorForThisOutput != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // An output that is not on any door never follows the first-person rule, so the
            // schedule drives it directly.
            if (doorForThisOutput == null)
            {
                return false;
            }

            var allAreasInFirstPersonRule = doorForThisOutput.PerimeterAreas
                .Select(perimeterAreaId => m_extension.Proxy.EntityManager.GetEntity<IBOArea>(perimeterAreaId))
                .Where(perimeterArea => perimeterArea != null)
                .Where(perimeterArea => perimeterArea.FirstInRuleForUnlockSchedulesEnabled);

            return allAreasInFirstPersonRule.Any();
        }

        /// <summary>
        /// Runs on a thread-pool thread when the elevator grant time has elapsed, switching the
        /// output back ON; exceptions are logged instead of being rethrown on the timer thread.
        /// </summary>
        private void OnResetOutputOnElevator(object state)
        {
            try
            {
                if (m_descriptor == null)
                {
                    // The output's descriptor is no longer valid (likely the output was deleted). Do nothing.
                    m_extension.ExposedLogger.TraceInformation("Warning: Elevator output cannot be reset by the access manager, because there's no longer a valid descriptor.");
                    return;
                }
                m_extension.ExposedLogger.TraceDebug($"Elevator output will be set to ON by the access manager [I {m_descriptor.InterfaceID}, FC {m_descriptor.FunctionCode}]");
                // Blocking here, unlike the NonBlocking calls elsewhere, so the ON command runs
                // before the callback returns.
                m_extension.SetCommandOutputFunction(m_descriptor.InterfaceID, m_descriptor.FunctionCode, OUTPUT_STATE_ON, CallType.Blocking);
            }
            catch(Exception ex)
            {
                m_extension?.ExposedLogger.TraceInformation($"Error: resetting elevator output. {ex}.");
            }
        }

        private void VertXWrapper_OnTaskStarted(GatewayTask eTask)
        {
            // Only SyncComplete is handled; the debounce then suppresses tampers reported while
            // the gateway is still taken as offline.
            if (eTask == GatewayTask.SyncComplete)
            {
                // After the sync, we still assume that the gateway is offline, so ignore tamper
                m_oTamperDebounceOnTaskRestart.Kick();
            }
        }

        /// <summary>
        /// Null marks the output as a lock, which makes the schedule setter update reader LEDs;
        /// false inverts the schedule's relay drive, and true keeps it.
        /// </summary>
        public bool? ElevatorFreeAccessOnNormallyOpen { get; set; }
    }
}
