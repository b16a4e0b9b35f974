/*
 * Builds the IO-linking rule text for the doors of one access control unit and keeps it for
 * ToString. Compute first calls CreateDoors, which reads each door of the unit from the datastore.
 * For each door it finds a lock output and a monitor input on this unit, sets the reader mode,
 * picks Door or V100Door from the monitor's board and collects REX inputs. BuildContents then
 * joins each door's alarm, held-open, maintenance-mode and lock-output rules into m_contents.
 * Every timer id the rules use is added to the caller's timersInUse set. ToString returns null
 * until Compute has run.
 */
using Lantedor.AccessControl.Extensions.HID.VertX.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.Api.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.Diagnostics.Logging;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    //This class generates the content that is loaded on to the V100/V200s.  The content consists of maintenance mode
    //rules and door lock output config.
    public class DoorManager
    {
        /// <summary>
        /// The unit whose doors are processed. Devices are used only when their PhysicalParent
        /// equals this unit's EntityGuid. A null unit makes CreateDoors return an empty list.
        /// </summary>
        private readonly Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessControlUnit m_boUnit;
        /// <summary>
        /// Used for every entity lookup. In UpdateReaderMode it is also used to queue a datastore
        /// update.
        /// </summary>
        private readonly IDatastoreProxy m_dsProxy;
        private readonly ExtensionBase m_extension;
        private readonly ILogger m_logger;
        /// <summary>
        /// Supplies the per-door timer ids for the held-open and REX timers. Those ids are also
        /// recorded in timersInUse.
        /// </summary>
        private readonly TimerProvider m_timerProvider;

        /// <summary>
        /// Read through the extension on each access, so this class keeps no copy of the provider.
        /// </summary>
        private VertXIOLinkingUniqueValueProvider VertXuniqueIdProvider => m_extension.VertxUniqueIdProvider;

        /// <summary>
        /// EEPROM option value written by UpdateReaderMode when the readers on both door sides pass
        /// ValidateReaderDevice.
        /// </summary>
        private const ushort s_doorBehaviorOptionCardInCardOut = 0x0000;
        /// <summary>
        /// EEPROM option value written when only one of the two door-side readers passes
        /// validation.
        /// </summary>
        private const ushort s_doorBehaviorOptionCardInFreeOut = 0x0001;
        /// <summary>
        /// Set only by BuildContents. It stays null until Compute runs, and each later Compute
        /// replaces it.
        /// </summary>
        private string m_contents;
        BoardType[] DhoCapableBoards;

        public DoorManager(IDatastoreProxy dsProxy, Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessControlUnit boUnit,
            TimerProvider timerProvider, ExtensionBase extension)
        {
            m_dsProxy = dsProxy;
            m_boUnit = boUnit;
            m_timerProvider = timerProvider;
            m_extension = extension;
            m_logger = EtwLog.LogManager.CreateInstanceLogger<VertXLogger>(this, VertXLogger.Log, extension.ConfigManager.VertXManager);
            // The boards whose held-open rules the section below writes.
            DhoCapableBoards = new[] { BoardType.IOModule, BoardType.IOModulePlus, BoardType.EdgeEvo };
        }
        /// <summary>
        /// Loops through all of the ibodoors associated with this DoorManager and calculates each door's IOLinking rule string.
        /// </summary>
        public void Compute(HashSet<uint> timersInUse)
        {
            // The Door list exists only for this call. BuildContents turns it into text, and
            // nothing else keeps it.
            var doors = CreateDoors();
            BuildContents(doors, timersInUse);
        }

        //This method creates a list of Door objects that contain door lock outputs and door monitor inputs.  Each door lock
        //output is matched up with a door monitor input(child of the door device) that has the appropriate door side.  If there
        //isn't a valid door monitor configured then the door is paired with whatever input is available.
        public List<Door> CreateDoors()
        {
            m_logger.TraceInformation("CreateDoors");

            var doors = new List<Door>();

            // With no unit there are no doors, so BuildContents would produce an empty string.
            if (m_boUnit == null)
            {
                m_logger.TraceInformation("DoorManager has no unit.");
                return doors;
            }

            m_logger.TraceInformation("Unit {0} has {1} doors.", m_boUnit.Name, m_boUnit.Doors.Count);

            //Create door objects that contain our doors
            foreach (var doorId in m_boUnit.Doors)
            {
                // Each door is wrapped in its own try block. An exception drops only that door,
                // which is logged by the catch below, and the loop moves on to the next door.
                try
                {
                    var boDoor = m_dsProxy.EntityManager.GetEntity<IBODoor>(doorId);
                    if (boDoor == null)
                    {
                        continue;
                    }

                    // Either value may be null. A lock is optional, but a door without a monitor
                    // is dropped further down.
                    var doorLock = GetDoorLock(boDoor);
                    var doorMonitor = GetDoorMonitor(boDoor);

                    // Runs for every door found in the datastore, including doors later dropped
                    // for lacking a monitor. It writes EEPROM and queues a datastore update as
                    // side effects.
                    UpdateReaderMode(boDoor);

                    // The monitor's board decides which Door class is built. A board outside the
                    // known list gives null, and the door is skipped.
                    if (doorMonitor != null)
                    {
                        var doorManagerDoor = GetDoorManagerDoor(boDoor, doorMonitor.Board);
                        if (doorManagerDoor == null)
                        {
                            m_logger.TraceInformation("DoorManager failed to create door [{0}] for configuration. Door contents on IOLinker will not be set for this door.", boDoor.Name);
                            continue;
                        }

                        if (doorLock != null)
                        {
                            doorManagerDoor.DoorLock = doorLock;
                        }

                        doorManagerDoor.DoorMonitor = doorMonitor;

                        //Add valid RexList
                        bool AreRequestToExitIOLinkRulesActivated = false;
                        // REX inputs are collected only when the door has a RequestToExit behavior
                        // and that behavior is Active. Otherwise RexList stays empty, and the lock
                        // rule gets no REX timer.
                        var requestToExitBehavior = boDoor.GetBehavior(Synergis.Common.Enumerations.BehaviorType.RequestToExit);
                        if (requestToExitBehavior != null && requestToExitBehavior.Active)
                        {
                            AreRequestToExitIOLinkRulesActivated = true;
                        }

                        if (AreRequestToExitIOLinkRulesActivated)
                        {
                            // Only Rex access points whose device sits on this unit are kept.
                            // Other children of the door are skipped.
                            foreach (var boReaderId in boDoor.Children) //Get all the devices for each door
                            {
                                var boAccessPoint = m_dsProxy.EntityManager.GetEntity<Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessPoint>(boReaderId);
                                if (boAccessPoint == null || boAccessPoint.AccessPointType != AccessPointType.Rex)
                                {
                                    continue;
                                }

                                var boReaderDevice = m_dsProxy.EntityManager.GetEntity<IBODevice>(boAccessPoint.Device);
                                if (boReaderDevice == null || m_boUnit.EntityGuid != boReaderDevice.PhysicalParent)
                                {
                                    continue;
                                }

                                // The REX input's board, interface and input number are parsed
                                // from the device XML and compared with the monitor below.
                                var inputDescriptor = new InputDescriptor { XmlData = boReaderDevice.XmlData };

                                var isValidTest = true;
                                // On IOModule and IOModulePlus boards with the same interface, a
                                // REX input is dropped in two pairings: REX input 8 with monitor
                                // 12, and REX input 10 with monitor 14. For example, on IOModule
                                // interface 3, REX input 8 with monitor 12 is skipped, while REX
                                // input 8 with monitor 14 is kept.
                                if (inputDescriptor.Board == BoardType.IOModule && doorMonitor.Board == BoardType.IOModule
                                    && inputDescriptor.InterfaceID == doorMonitor.InterfaceID)
                                {
                                    if (inputDescriptor.InputID == 8 && doorMonitor.InputID == 12)
                                    {
                                        isValidTest = false;
                                    }
                                    else if (inputDescriptor.InputID == 10 && doorMonitor.InputID == 14)
                                    {
                                        isValidTest = false;
                                    }
                                }

                                if (inputDescriptor.Board == BoardType.IOModulePlus && doorMonitor.Board == BoardType.IOModulePlus
                                    && inputDescriptor.InterfaceID == doorMonitor.InterfaceID)
                                {
                                    if (inputDescriptor.InputID == 8 && doorMonitor.InputID == 12)
                                    {
                                        isValidTest = false;
                                    }
                                    else if (inputDescriptor.InputID == 10 && doorMonitor.InputID == 14)
                                    {
                                        isValidTest = false;
                                    }
                                }
                                
                                // On AMT2 boards only the pairing of REX input 8 with monitor 12
                                // on the same interface is excluded.
                                if (inputDescriptor.Board == BoardType.AMT2 && doorMonitor.Board == BoardType.AMT2
                                    && inputDescriptor.InterfaceID == doorMonitor.InterfaceID
                                    && inputDescriptor.InputID == 8 && doorMonitor.InputID == 12)
                                {
                                    isValidTest = false;
                                }


                                if (isValidTest)
                                {
                                    // The IOSignature string stored here becomes one trigger term
                                    // of the REX timer rule in GenerateDoorLockSection.
                                    doorManagerDoor.RexList.Add(inputDescriptor.IOSignature);
                                }
                            }
                        }

                        doors.Add(doorManagerDoor);
                    }
                    else
                    {
                        // A door without a monitor produces no rules at all, not even its
                        // lock-output rule.
                        m_logger.TraceInformation("Warning: DoorManager failed to create door [{0}] because no door monitor is configured. Door contents including alarm suppression rules on IOLinker will not be set for this door.", boDoor.Name);
                    }
                }
                catch (Exception exception)
                {
                    // Any failure while building one door ends up here. The door is left out of
                    // the list, and processing continues with the next id.
                    m_logger.TraceInformation("Error: DoorManager: Unexpected error creationg door with id [{0}]. {1}", doorId, exception);
                }
            }

            m_logger.TraceInformation("Number of doors created in DoorManager: {0}", doors.Count);
            return doors;
        }

        public override string ToString()
        {
            return m_contents;
        }

        /// <summary>
        /// Pairs a door entity with its lock output and monitor input. Its string properties format
        /// logical variables as "L(id)" using ids from the shared unique-value provider.
        /// </summary>
        public class Door
        {
            /// <summary>
            /// Exposed as-is through RexList, so CreateDoors adds signatures straight into this
            /// list.
            /// </summary>
            private readonly List<string> m_lstRex = new List<string>();

            public Door(IBODoor boDoor, VertXIOLinkingUniqueValueProvider idProvider)
            {
                // Both arguments are required because the derived properties read BODoor and
                // IdProvider without null checks.
                if (boDoor == null)
                {
                    throw new ArgumentNullException();
                }

                if (idProvider == null)
                {
                    throw new ArgumentNullException();
                }

                BODoor = boDoor;
                IdProvider = idProvider;
            }

            public IBODoor BODoor { get; set; }

            public virtual OutputDescriptor DoorLock { get; set; }

            public virtual InputDescriptor DoorMonitor { get; set; }

            /// <summary>
            /// Reads DoorLock directly. GenerateDoorLockSection reads this property only after its
            /// own DoorLock null check.
            /// </summary>
            public string DoorLockOutputString => DoorLock.IOSignature;

            public string DoorMonitorOutputString => DoorMonitor.IOSignature;

            public Guid EntityGuid => BODoor.EntityGuid;

            /// <summary>
            /// The lock's interface is used first, then the monitor's, then 0. For example, a lock
            /// on interface 2 and a monitor on interface 5 give 2.
            /// </summary>
            public uint InterfaceId
            {
                get
                {
                    if (DoorLock != null)
                    {
                        return DoorLock.InterfaceID;
                    }

                    if (DoorMonitor != null)
                    {
                        return DoorMonitor.InterfaceID;
                    }

                    return 0;
                }
            }

            //Returns the maintenance mode logical variable name
            public string MaintenanceModeLogicalVarString => string.Format("L({0})", IdProvider.GetMaintenanceModeLogicalId(DoorLock.InterfaceID, DoorHelper.GetDoorLockIndex(DoorLock, null)));

            public string Name => BODoor.Name;

            //Returns the rex extend time.
            public int RexGrantTime => (int)BODoor.NormalGrantTime;

            public List<string> RexList => m_lstRex;

            /// <summary>
            /// The unlock-schedule variable for this door's lock. It is used in the lock-output
            /// rule and in the held-open pre-alarm rules.
            /// </summary>
            public string UnlockScheduleLogicalVarString => string.Format("L({0})", IdProvider.GetOutputScheduleLogicalId(DoorLock));

            private VertXIOLinkingUniqueValueProvider IdProvider { get; }
        }

        /// <summary>
        /// Built for monitors on IOModule, IOModulePlus, AMT2 and IntegratedDevice boards. Only
        /// this type receives the door-forced and door-held alarm rules in BuildContents.
        /// </summary>
        public class V100Door : Door
        {
            public V100Door(IBODoor boDoor, VertXIOLinkingUniqueValueProvider idProvider) :
                base(boDoor, idProvider)
            {
            }

            public override OutputDescriptor DoorLock
            {
                get => base.DoorLock;
                set
                {
                    DoorHelper.GetDoorSide(value);
                    base.DoorLock = value;
                }
            }

            /// <summary>
            /// The side comes from the lock when there is one, otherwise from the monitor input,
            /// otherwise it is 0. In the V100 rules, side 1 selects the first set of input and
            /// output numbers, and any other value selects the second set.
            /// </summary>
            public uint DoorSide {
                get {
                    if (DoorLock != null)
                        return DoorHelper.GetDoorSide(DoorLock);
                    else if (DoorMonitor != null)
                        return DoorHelper.GetDoorSideFromDoorMonitorInput(DoorMonitor);
                    else
                        return 0;
                    }
            }

            public override InputDescriptor DoorMonitor
            {
                get => base.DoorMonitor;
                set
                {
                    DoorHelper.GetDoorSideFromDoorMonitorInput(value);
                    base.DoorMonitor = value;
                }
            }
        }

        //Build all of the io linker rules and returns one huge string that complies with the IO linker rule format.
        private void BuildContents(List<Door> doors, HashSet<uint> timersInUse)
        {
            var sb = new StringBuilder();
            m_logger.TraceInformation("Building content for {0} doors.", doors.Count);
            foreach (var door in doors)
            {
                m_logger.TraceInformation("Building content for door {0}. RexList.Count = {1}.", door.Name, door.RexList.Count);
                if (door is V100Door v100Door)
                    sb.Append(GenerateV100DoorRules(v100Door));

                sb.Append(GenerateDhoSection(door, timersInUse));

                sb.Append(GenerateMaintenanceModeSection(door));

                sb.Append(GenerateDoorLockSection(door, timersInUse));
            }

            // Overwrites any earlier result, so ToString always reflects the most recent Compute.
            m_contents = sb.ToString();
            m_logger.TraceInformation("Resulting DoorManager IOLinking content:\r\n" + m_contents);
        }

        private string GenerateDhoSection(Door door, HashSet<uint> timersInUse)
        {
            var result = new StringBuilder();
            // Without a lock, a monitor on a board listed in DhoCapableBoards gets two event rules
            // on its interface. For interface 4 they are "E(1021,4,20)=I(4,24)" and
            // "E(1022,4,20)=I(4,26)". The switch below covers the same three boards as
            // DhoCapableBoards, so both lines are written whenever this point is reached.
            if (door.DoorLock == null)
            {
                if (door.DoorMonitor == null || !DhoCapableBoards.Contains(door.DoorMonitor.Board))
                {
                    return "";
                }

                var boardType = door.DoorMonitor.Board;
                byte interfaceId = door.DoorMonitor.InterfaceID;
                result.AppendFormat("E(1021,{0},20)=I({0},24)\n", interfaceId);

                switch (boardType)
                {
                    case BoardType.IOModule:
                    case BoardType.IOModulePlus:
                    case BoardType.EdgeEvo:
                        result.AppendFormat("E(1022,{0},20)=I({0},26)\n", interfaceId);
                        break;
                }
            }
            else
            {
                // With a lock, the lock's board decides whether held-open rules are written at
                // all.
                var boardType = door.DoorLock.Board;
                if (!DhoCapableBoards.Contains(boardType))
                {
                    return "";
                }

                result.Append("# ---- Unlock Schedule\n");

                // A failure here is logged. The section then holds only its header line, and the
                // door's other sections are still produced.
                try
                {
                    // Supplies the status-bit input numbers, the event id and the interface id
                    // used in every rule of this branch.
                    DoorHeldOpenAlarmInfo infoForDHO = DoorHeldOpenAlarmInfo.Construct(m_extension, door.EntityGuid);
                    int doorHeldStatusBitsLow = infoForDHO.DoorHeldStatusBits;
                    int doorMonitorStatusBitsHigh = infoForDHO.DoorMonitorStatusBits;
                    int relayBasedEventId = infoForDHO.EventId;
                    int interfaceId = infoForDHO.InterfaceId;

                    (var relayBasedLogicalDhoId, var eventCommandBasedLogicalDhoId) = VertXuniqueIdProvider.GetDhoLogicalIds(door.InterfaceId, door.DoorLock.UniqueID);

                    uint doorHeldTimerId = m_timerProvider.GetValuesForDoorHeldTimer(door.EntityGuid);

                    // Recorded so the caller knows this timer id is used by the generated rules.
                    timersInUse.Add(doorHeldTimerId);

                    var doorHeldStatus = $"L({relayBasedLogicalDhoId})";
                    var DhoDoorPreAlarmStatus = $"L({eventCommandBasedLogicalDhoId})";

                    // The pre-alarm timer and its status rules are written only when
                    // TriggerDoorHeldEvent is set and DoorHeldEventDelay is non-zero. With a delay
                    // of 0, only the status and event rules below are emitted.
                    var triggerDoorHeldEventOn = infoForDHO.TriggerDoorHeldEvent && infoForDHO.DoorHeldEventDelay != 0;
                    StringBuilder dhoPreAlarmSection = new StringBuilder();
                    if (triggerDoorHeldEventOn)
                    {
                        // The timer uses the configured delay. Its condition combines the
                        // unlock-schedule variable and the pre-alarm status, with a [\] marker on
                        // the schedule.
                        dhoPreAlarmSection.Append($"T({doorHeldTimerId},{infoForDHO.DoorHeldEventDelay},TI) = [\\]{door.UnlockScheduleLogicalVarString}&{DhoDoorPreAlarmStatus}\n");
                        dhoPreAlarmSection.Append($"{DhoDoorPreAlarmStatus} = [/]I({interfaceId},{doorMonitorStatusBitsHigh})\n");
                        dhoPreAlarmSection.Append($"{DhoDoorPreAlarmStatus} = [\\]I({interfaceId},{doorMonitorStatusBitsHigh})\n");
                    }

                    // The held-status variable is written with [/] on the held-status bit and with
                    // [\] on the monitor-status bit. Both lines are emitted whether or not the
                    // pre-alarm is enabled.
                    dhoPreAlarmSection.Append($"{doorHeldStatus} = [/]I({interfaceId},{doorHeldStatusBitsLow})\n");
                    dhoPreAlarmSection.Append($"{doorHeldStatus} = [\\]I({interfaceId},{doorMonitorStatusBitsHigh})\n");

                    // When the pre-alarm is on, this prefix is ORed in front of the held-status
                    // term. It requires the timer and the pre-alarm status while the unlock
                    // schedule is off.
                    string preAlarmTriggerRule = triggerDoorHeldEventOn ? $"[/](T({doorHeldTimerId})&{DhoDoorPreAlarmStatus}&!{door.UnlockScheduleLogicalVarString})|" : "";
                    // For example, with event 7, interface 2, held-status variable 40 and no
                    // pre-alarm, the line is "E(7,2,20) = [/]L(40)".
                    dhoPreAlarmSection.Append($"E({relayBasedEventId},{interfaceId},20) = {preAlarmTriggerRule}[/]{doorHeldStatus}\n");

                    result.Append(dhoPreAlarmSection.ToString());
                }
                catch (Exception exception)
                {
                    m_logger.TraceInformation("Cannot generate Door Held Open IO linker rule: {0}", exception.Message);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Maps the monitor's board to a door class. Any board not listed returns null, and
        /// CreateDoors then skips the door.
        /// </summary>
        private Door GetDoorManagerDoor(IBODoor boDoor, BoardType boardType)
        {
            Door newDoor = null;

            switch (boardType)
            {
                case BoardType.IOModule:
                case BoardType.IOModulePlus:
                case BoardType.AMT2:
                case BoardType.IntegratedDevice:
                    newDoor = new V100Door(boDoor, VertXuniqueIdProvider);
                    break;

                case BoardType.AUX:
                case BoardType.TimerRelayModulePlus:
                case BoardType.ReaderModulePlus:
                case BoardType.EdgeEvo:
                    newDoor = new Door(boDoor, VertXuniqueIdProvider);
                    break;

                default:
                    m_logger.TraceInformation("The door monitor on door [{0}] has an invalid board type", boDoor.Name);
                    break;
            }

            return newDoor;
        }

        /// <summary>
        /// This method generates v100 door rules.
        /// </summary>
        private string GenerateV100DoorRules(V100Door v100Door)
        {
            if (v100Door.DoorLock == null && v100Door.DoorMonitor == null)
                return string.Empty;

            var returnStr = string.Empty;

            //If we have a V100 door
            var forcedAlarmStr = GenerateDoorForcedAlarmSection(v100Door);
            var heldAlarmStr = GenerateDoorHeldAlarmSection(v100Door);
            returnStr = forcedAlarmStr + heldAlarmStr;

            return returnStr;
        }

        //----------------------------  Maintenance Mode  --------------------------------------
        //Generates the alarm suppression rules based on the door behavoirs configed in the designer
        private string GenerateDoorForcedAlarmSection(V100Door door)
        {
            bool isThereLock = false;

            //Do we have active behaviors?
            var doorLockControlBehavior = door.BODoor.GetBehavior(Synergis.Common.Enumerations.BehaviorType.DoorForcedEntry);
            //We also need the raw type
            var doorForcedBehaviorType = door.BODoor.DoorForcedBehavior;

            uint interfaceId = door.InterfaceId;
            uint doorSide = door.DoorSide;
            // When the door has more than one reader, the access-granted variable rule below is
            // not tied to any single reader.
            int readerCount = door.BODoor.Readers.Count();
            var readerBuzzerBehavior = doorForcedBehaviorType.GetReaderBuzzerBehavior();
            // Stays 0 without a lock. In that case the "!L(id)&" maintenance-mode gate is left out
            // of the rule line.
            uint maintenaceModeLogicalId = 0;
            if (door.DoorLock != null)
            {
                isThereLock = true;
                maintenaceModeLogicalId = VertXuniqueIdProvider.GetMaintenanceModeLogicalId((uint)door.InterfaceId, DoorHelper.GetDoorLockIndex(door.DoorLock, m_logger));
            }

            uint doorForcedAlarmSilencedInputId = VertXuniqueIdProvider.GetDoorForcedAlarmSilencedLogicalInputId((uint)door.InterfaceId, door.DoorSide);
            uint doorForcedAlarmSilencedOnDoorCloseInputId = VertXuniqueIdProvider.GetDoorForcedAlarmSilencedOnDoorCloseLogicalInputId((uint)door.InterfaceId, door.DoorSide);
            uint doorForceAlarmSilencedOnAccessGrantedInputId = VertXuniqueIdProvider.GetDoorForcedAlarmSilencedOnAccessGrantedLogicalInputId((uint)door.InterfaceId, door.DoorSide);
            uint doorForcedAlarmIgnoreOpenEventInputId = VertXuniqueIdProvider.GetIgnoreDoorForcedOpenEventTriggerLogicalInputId(interfaceId, door.DoorSide);

            // Keyed by the door's GUID, so each door gets its own access-granted silence variable.
            uint silenceOnAccessGrantedLogicalVariableId = VertXuniqueIdProvider.GetId(VertXValues.NormalLogicalValue, $"SILENCEDONACCESSGRANTED-{door.EntityGuid}");

            m_logger.TraceDebug($"GenerateDoorForcedAlarmSection: DoorForcedBehavior {door.BODoor.DoorForcedBehavior}");

            var firstStr = string.Empty;
            var secondStr = string.Empty;
            // The three SET lines enable silence modes that each depend on readerBuzzerBehavior.
            // The card-swipe mode also requires IsSendingEvents to be true.
            if (doorLockControlBehavior.Active)
            {
                string firstWrite = $"SET L({doorForcedAlarmSilencedInputId}) {(doorForcedBehaviorType.IsSendingEvents() && readerBuzzerBehavior == DoorForcedBehavior.BuzzerOnCardSwipeSilence ? "TRUE" : "FALSE")}\n" +
                                    $"SET L({doorForcedAlarmSilencedOnDoorCloseInputId}) {(readerBuzzerBehavior == DoorForcedBehavior.BuzzerOnCloseSilence ? "TRUE" : "FALSE")}\n" +
                                    $"SET L({doorForceAlarmSilencedOnAccessGrantedInputId}) {(readerBuzzerBehavior == DoorForcedBehavior.BuzzerOnAccessGrantedSilence ? "TRUE" : "FALSE")}\n";

                // Side 1 uses inputs 25 and 12. Any other side uses inputs 27 and 14 on the same
                // interface.
                string inputLine1 = $"~I({interfaceId},{(doorSide == 1 ? 25 : 27)})";
                string inputLine2 = $"~(!I({interfaceId},{(doorSide == 1 ? 12 : 14)})&I({interfaceId},{(doorSide == 1 ? 25 : 27)}))";

                //Intermediate Variable
                string intermediateVariable = $"SET L({silenceOnAccessGrantedLogicalVariableId}) FALSE\n" +
                                              $"L({silenceOnAccessGrantedLogicalVariableId})=[interfaceid={interfaceId}]{(readerCount > 1 ? string.Empty : doorSide == 0 ? string.Empty : $"[reader={doorSide - 1}]")}(E(2,20)|E(2,21))\n" +
                                              $"L({silenceOnAccessGrantedLogicalVariableId})=[\\]I({interfaceId},{(doorSide == 1 ? 12 : 14)})\n" +
                                              $"L({silenceOnAccessGrantedLogicalVariableId})=![/]I({interfaceId},{(doorSide == 1 ? 25 : 27)})\n";

                // The variable block above first SETs the variable FALSE. Its first rule gets a
                // reader qualifier only with at most one reader and a non-zero side. For example,
                // a single reader on side 2 gives "[reader=1]".
                string intermediateVariableIO = $"!(L({silenceOnAccessGrantedLogicalVariableId})&I({interfaceId},{(doorSide == 1 ? 25 : 27)}))";

                // The output is 11 for side 1 and 27 otherwise. It ORs the three silence cases,
                // each paired with its enabling variable, and is gated on maintenance mode being
                // off when a lock exists.
                string ruleLine = $"O({interfaceId},{(doorSide == 1 ? 11 : 27)})={(isThereLock ? $"!L({maintenaceModeLogicalId})&" : string.Empty)}((L({doorForcedAlarmSilencedInputId})&{inputLine1})" +
                                  $"|(L({doorForcedAlarmSilencedOnDoorCloseInputId})&{inputLine2})" +
                                  $"|(L({doorForceAlarmSilencedOnAccessGrantedInputId})&{intermediateVariableIO}))\n";

                secondStr = firstWrite + intermediateVariable + ruleLine;
            }
            else
            {
                // When the behavior is inactive, the ignore variable is SET FALSE, and the same
                // output is driven directly from it.
                string firstWrite = $"SET L({doorForcedAlarmIgnoreOpenEventInputId}) FALSE\n";
                string secondWrite = $"O({interfaceId},{(doorSide == 1 ? 11 : 27)})=L({doorForcedAlarmIgnoreOpenEventInputId})\n";
                secondStr = firstWrite + secondWrite;
            }

            return firstStr + secondStr;
        }

        /// <summary>
        /// Mirrors the door-forced section for the door-held alarm. It uses output 10 on side 1 and
        /// 26 otherwise, with input 24 or 26 for the silence test.
        /// </summary>
        private string GenerateDoorHeldAlarmSection(V100Door door)
        {
            bool isThereLock = false;
            //Do we have active behaviors?
            var doorHeldOpenBehavior = door.BODoor.GetBehavior(Synergis.Common.Enumerations.BehaviorType.DoorHeldOpen);
            //We also need the raw type
            var doorHeldBehaviorType = door.BODoor.DoorHeldBehavior;

            uint interfaceId = door.InterfaceId;
            uint doorSide = door.DoorSide;
            var readerBuzzerBehavior = doorHeldBehaviorType.GetReaderBuzzerBehavior();
            uint maintenaceModeLogicalId = 0;
            if (door.DoorLock != null)
            {
                isThereLock = true;
                maintenaceModeLogicalId = VertXuniqueIdProvider.GetMaintenanceModeLogicalId((uint)door.InterfaceId, DoorHelper.GetDoorLockIndex(door.DoorLock, m_logger));
            }

            uint doorHeldAlarmSilencedOnDoorCloseInputId = VertXuniqueIdProvider.GetDoorHeldAlarmSilencedOnDoorCloseLogicalInputId(interfaceId, doorSide);
            uint doorHeldAlarmSilencedInputId = VertXuniqueIdProvider.GetDoorHeldAlarmSilencedLogicalInputId(interfaceId, doorSide);
            uint doorHeldAlarmIgnoreOpenEventInputId = VertXuniqueIdProvider.GetIgnoreDoorHeldOpenEventTriggerLogicalInputId(interfaceId, door.DoorSide);
            
            m_logger.TraceDebug($"GenerateDoorHeldAlarmSection: DoorHeldBehavior {door.BODoor.DoorHeldBehavior}");

            var firstStr = string.Empty;
            var secondStr = string.Empty;
            // Only the card-swipe and door-close silence modes apply here. The card-swipe mode
            // again also requires IsSendingEvents.
            if (doorHeldOpenBehavior.Active)
            {
                string firstWrite = $"SET L({doorHeldAlarmSilencedInputId}) {(doorHeldBehaviorType.IsSendingEvents() && readerBuzzerBehavior == DoorHeldBehavior.BuzzerOnCardSwipeSilence ? "TRUE" : "FALSE")}\n" +
                                    $"SET L({doorHeldAlarmSilencedOnDoorCloseInputId}) {(readerBuzzerBehavior == DoorHeldBehavior.BuzzerOnCloseSilence ? "TRUE" : "FALSE")}\n";

                string inputLine = $"~I({interfaceId},{(doorSide == 1 ? 24 : 26)})";
                // The silence terms are ANDed with monitor input 12 on side 1 or 14 otherwise. The
                // maintenance-mode gate is prefixed only when a lock exists.
                string ruleLine = $"O({interfaceId},{(doorSide == 1 ? 10 : 26)})={(isThereLock ? $"!L({maintenaceModeLogicalId})&" : string.Empty)}(L({doorHeldAlarmSilencedOnDoorCloseInputId})" +
                                  $"|(L({doorHeldAlarmSilencedInputId})&{inputLine}))" +
                                  $"&I({interfaceId},{(doorSide == 1 ? 12 : 14)})\n";
                secondStr = firstWrite + ruleLine;
            }
            else
            {
                // When the behavior is inactive, the ignore variable is SET FALSE and drives the
                // held-alarm output directly.
                string firstWrite = $"SET L({doorHeldAlarmIgnoreOpenEventInputId}) FALSE\n";
                string secondWrite = $"O({interfaceId},{(doorSide == 1 ? 10 : 26)})=L({doorHeldAlarmIgnoreOpenEventInputId})\n";
                secondStr = firstWrite + secondWrite;
            }

            return firstStr + secondStr;
        }

        //Overrides all other behaviors by locking the door
        private string GenerateMaintenanceModeSection(Door door)
        {
            // Maintenance mode is tied to the lock index, so a door without a lock gets no line.
            if (door.DoorLock == null)
            {
                return string.Empty;
            }

            uint maintenaceModeLogicalId = VertXuniqueIdProvider.GetMaintenanceModeLogicalId((uint)door.InterfaceId, DoorHelper.GetDoorLockIndex(door.DoorLock, m_logger));
            //Do we have an active behavior?
            var forceLockDownBehavior = door.BODoor.Behaviors.FirstOrDefault(b => b.BehaviorType == Synergis.Common.Enumerations.BehaviorType.MaintenanceMode)?.Active;

            bool maintenaceMode;
            // A global Lockdown in the schedule config writes FALSE for every door, whatever each
            // door's behavior says.
            if (m_extension.ConfigManager.ScheduleConfig.Lockdown)//Overrides local maintenance mode
            {
                maintenaceMode = false;
            }
            else
            {
                // If SkipIOLinkingForMaintenanceMode is set, FALSE is written. Otherwise the
                // MaintenanceMode behavior's Active flag is used, and a missing behavior gives
                // null, which GetValueOrDefault turns into false.
                maintenaceMode = VertXConfiguration.Config.SkipIOLinkingForMaintenanceMode ? false : forceLockDownBehavior.GetValueOrDefault();
            }
            
            var returnStrBefore = string.Empty;
            // bool.ToString gives "True" or "False", and ToUpper turns that into "TRUE" or
            // "FALSE". For example, with variable 12 and mode on, the line is "SET L(12) TRUE".
            var returnStr =   $"SET L({maintenaceModeLogicalId}) {maintenaceMode.ToString().ToUpper()}\n";
            return returnStrBefore + returnStr;
        }

        /// <summary>
        /// Writes the lock-output rule. The output is ORed from the maintenance-mode variable and
        /// the unlock-schedule variable, plus a REX timer when the door has REX inputs.
        /// </summary>
        private string GenerateDoorLockSection(Door door, HashSet<uint> timersInUse)
        {
            if (door.DoorLock == null)
            {
                return string.Empty;
            }

            var returnStrBefore = string.Empty;
            var sb = new StringBuilder();

            if (door.RexList.Count > 0)
            {
                // The timer id comes from the door's GUID and is recorded in timersInUse so the
                // caller sees it as taken.
                uint doorRexTiming = m_timerProvider.GetValueForDoorRexTimer(door.EntityGuid);

                timersInUse.Add(doorRexTiming);

                // The timer runs for the door's NormalGrantTime and is triggered by any of the REX
                // input signatures.
                sb.AppendFormat("T({0},{1},DU)=", doorRexTiming, door.RexGrantTime);

                foreach (var rex in door.RexList)
                {
                    sb.AppendFormat("[/]{0}|", rex);
                }

                // Removes the trailing "|" left by the loop. RexList is non-empty in this branch,
                // so there is always a character to remove. For example, REX inputs A and B with
                // timer 9 and grant time 5 give "T(9,5,DU)=[/]A|[/]B".
                sb.Remove(sb.Length - 1, 1);
                sb.Append("\n");

                sb.AppendFormat("{0}=T({1})|{2}|{3}\n", door.DoorLockOutputString, doorRexTiming, door.MaintenanceModeLogicalVarString, door.UnlockScheduleLogicalVarString);
            }
            else
            {
                // Without REX inputs, the lock follows only maintenance mode and the unlock
                // schedule.
                sb.AppendFormat("{0}={1}|{2}\n", door.DoorLockOutputString, door.MaintenanceModeLogicalVarString, door.UnlockScheduleLogicalVarString);
            }



            return returnStrBefore + sb.ToString();
        }

        //--------------------------------------------------------------------------

        //This method matches XmlBoardType+InterfaceID with the right output id.  It also requires the output to belong
        //to the unit contained in the DoorManager.
        private OutputDescriptor GetDoorLock(IBODoor boDoor)
        {
            OutputDescriptor doorLock = null;

            try
            {
                foreach (var outputId in boDoor.Children)
                {
                    var boOutput = m_dsProxy.EntityManager.GetEntity<IBOAccessPoint>(outputId);
                    if (boOutput == null || boOutput.AccessPointType != AccessPointType.DoorLock)
                    {
                        continue;
                    }

                    var boOutputDevice = m_dsProxy.EntityManager.GetEntity<IBODevice>(boOutput.Device);
                    if (boOutputDevice == null || boOutputDevice.PhysicalParent != m_boUnit.EntityGuid)
                    {
                        continue;
                    }

                    doorLock = new OutputDescriptor { XmlData = boOutputDevice.XmlData };
                }
            }
            catch (Exception)
            {
                doorLock = null;
            }

            return doorLock;
        }

        //This method matches XmlBoardType+InterfaceID with the right input id.  It also requires the input to belong
        //to the unit contained in the DoorManager.
        private InputDescriptor GetDoorMonitor(IBOEntity door)
        {
            if (door == null) return null;

            InputDescriptor doorMonitor = null;
            List<IBODevice> readerDevices = new List<IBODevice>();

            try
            {
                foreach (var inputId in door.Children)
                {
                    var boInput = m_dsProxy.EntityManager.GetEntity<IBOAccessPoint>(inputId);
                    if (boInput == null)
                        continue;

                    if (boInput.AccessPointType == AccessPointType.DoorSensor || boInput.AccessPointType == AccessPointType.CardReader)
                    {
                        // An access point with no device is skipped before any lookup.
                        if (boInput.Device == Guid.Empty)
                            continue;

                        var boInputDevice = m_dsProxy.EntityManager.GetEntity<IBODevice>(boInput.Device);
                        if (boInputDevice == null || boInputDevice.PhysicalParent != m_boUnit.EntityGuid)
                            continue;

                        if (boInput.AccessPointType == AccessPointType.CardReader) //readers can be used as door monitors
                        {
                            readerDevices.Add(boInputDevice);
                            continue;
                        }

                        doorMonitor = new InputDescriptor
                        {
                            XmlData = boInputDevice.XmlData
                        };

                        break;
                    }
                }

                if (doorMonitor == null)
                {
                    // This call is inside the try block, so an exception from the fallback path is
                    // also logged and turned into null.
                    return GetDefaultDoorMonitor(readerDevices);
                }
            }
            catch (Exception exception)
            {
                m_logger.TraceDebug("DoorManager: Failed to get Door Monitor for door [{0}]. {1}", door.Name, exception);
                doorMonitor = null;
            }

            return doorMonitor;
        }

        /// <summary>
        /// Gets the default door monitor for the unit.
        /// </summary>
        /// <remarks>
        /// - Each unit can be used to form static doors.
        ///   When that's the case exactly _one_ door monitor is needed for VertX
        ///   since one of the input will need to be used in DCU's instead.
        ///   The unit pins interface tab will contain the default configurations for 
        ///   defaul pins, those configs match the entries overwritten here in order to 
        ///   automatically generate the doors for the default model.
        ///   
        /// - It does not attempt to find a non existent Door monitor for Aux Input boards.
        /// </remarks>
        private InputDescriptor GetDefaultDoorMonitor(IEnumerable<IBODevice> readerDevices)
        {
            // With no readers there is nothing to derive a monitor from. The result is null, and
            // CreateDoors drops the door.
            if (readerDevices is null || !readerDevices.Any())
            {
                m_logger.TraceDebug("GetDefaultDoorMonitor: Failed to get default Door Monitor. Readerless door.");
                return null;
            }

            ReaderDescriptor firstReader = this.GetDefaultReader(readerDevices);

            int doorMonitorStatusBit = GetDoorMonitorStatusBit(firstReader);

            if(doorMonitorStatusBit == -1)
            {
                m_logger.TraceDebug("GetDefaultDoorMonitor: Failed to get default Door Monitor. Invalid board type: " + firstReader.Board.ToString());
                return null;
            }

            // The expected UniqueID is built from the EVO module info (null unless the unit is an
            // EdgeEvo controller), the reader's board type, its interface and the status-bit
            // input. Each input device on the unit is parsed, and the first one whose UniqueID
            // matches ordinally is returned. If none matches, the result is null.
            var defaultDoorMonitorUniqueId = InputDescriptor.GenerateUniqueId(GetDefaultDoorEVOModule(), firstReader.XmlBoardType, firstReader.InterfaceID, doorMonitorStatusBit);

            return
                ((IBOSupportDevices)m_boUnit).Devices
                    .Select(deviceId => m_dsProxy.EntityManager.GetEntity<IBODevice>(deviceId))
                    .Where(device => device != null)
                    .Where(device => device.IsInput)
                    .Select(input => new InputDescriptor { XmlData = input.XmlData })
                    .Where(inputDescriptor => String.CompareOrdinal(inputDescriptor.UniqueID, defaultDoorMonitorUniqueId) == 0)
                    .FirstOrDefault();
        }

        /// <summary>
        /// The reader at position 0 is preferred, and position 1 is used as a fallback. Readers at
        /// any other position give null.
        /// </summary>
        private ReaderDescriptor GetDefaultReader(IEnumerable<IBODevice> readers)
        {
            ReaderDescriptor descriptor = null;

            var readerDescriptors = readers.Where(device => device != null).Select(device => new ReaderDescriptor() { XmlData = device.XmlData });

            var reader0 = readerDescriptors.FirstOrDefault(rd => rd.ReaderPosition == 0);
            var reader1 = readerDescriptors.FirstOrDefault(rd => rd.ReaderPosition == 1);

            if (reader0 != null)
            {
                descriptor = reader0;
            }
            else if (reader1 != null)
            {
                /*
                 * Also checking for reader1 configuration, because we'll consider having a Rexanly with a single reader
                 * as a valid configuration.
                 */
                descriptor = reader1;
            }
            else
            {
                m_logger.TraceDebug("GetDefaultReader: Failed to get default reader. Can't identify reader side. (this should never happen)");
                return null;
            }

            return descriptor;
        }

        /// <summary>
        /// Returns the input number used for the default monitor. For example, an IOModule reader
        /// at position 1 gives 14, while AMT2 and EdgeEvo readers give 12 at any position. Any
        /// other board or position gives -1, and GetDefaultDoorMonitor then returns null.
        /// </summary>
        private int GetDoorMonitorStatusBit(ReaderDescriptor readerDescriptor)
        {
            switch (readerDescriptor.Board)
            {
                case BoardType.IOModule:
                case BoardType.IOModulePlus:
                    if (readerDescriptor.ReaderPosition == 0)
                        return 12;
                    if (readerDescriptor.ReaderPosition == 1)
                        return 14;
                    return -1;
                case BoardType.AMT2:
                    return 12;
                case BoardType.EdgeEvo:
                    return 12;

                default:
                    return -1;
            }
        }

        /// <summary>
        /// Only EdgeEvo controllers supply module info, set to the Primary module. Every other unit
        /// type gets null here.
        /// </summary>
        private Descriptor.EvoModuleInfo GetDefaultDoorEVOModule()
        {
            if (m_boUnit.AccessControlUnitType == AccessControlUnitType.HIDEdgeEvoController)
            {
                return new Descriptor.EvoModuleInfo()
                {
                    ModuleType = EdgeEvoModuleType.Primary
                };
            }

            return null;
        }
        
        //We automatically deal with the readers during door configuration which is why this method is in the
        //DoorManager class.  Anywhere we setup a door adding a pair of readers, that door will be viewed as having
        //two readers even if there's no monitor configured.
        private void UpdateReaderMode(IBODoor boDoor)
        {
            // Both door sides must have an access point. Otherwise no EEPROM value is written and
            // nothing is queued.
            boDoor.FetchDoorSides(out var readerA, out var readerB);
            if (readerA == null || readerB == null)
            {
                return;
            }

            //These are the reader IDs provided by the IO linker
            var isPrimaryReaderDeviceValid = ValidateReaderDevice(readerA.Device, out var readerId);
            var isSecondaryReaderDeviceValid = ValidateReaderDevice(readerB.Device, out var otherReaderId);

            // If neither reader is a valid reader device on this unit, the door's EEPROM setting
            // is left unchanged.
            if (!(isPrimaryReaderDeviceValid || isSecondaryReaderDeviceValid))
            {
                return;
            }

            // The EEPROM write targets the interface id of the first valid reader, with reader A
            // taking priority over reader B.
            var doorReaderId = isPrimaryReaderDeviceValid ? readerId : otherReaderId;

            ushort ioConfigurationOptionData;

            // For example, two valid readers give the card-in-card-out value, and a single valid
            // reader gives the card-in-free-out value.
            if(isPrimaryReaderDeviceValid && isSecondaryReaderDeviceValid)
            {
                ioConfigurationOptionData = s_doorBehaviorOptionCardInCardOut;
            }
            else
            {
                ioConfigurationOptionData = s_doorBehaviorOptionCardInFreeOut;
            }
        
            /*
             *We want to always enable the feature even if there is none available.
             *The reason is because there would be issues affecting Architect when/if 
             *we wanted to disconnect Rexanly dependency from the additional boards.
             *
             *So, the investigation conluded that it would be best to just enable the feature,
             *Architect has visibility of the relevant entities.
             */
            m_extension.SetEEPROM(doorReaderId, 0x7E02, ioConfigurationOptionData);

            /*
             * Because we modified the EEPROM above, we also need to write (on the DB) the matching ReaderReadQuality configuration
             * in order to make sure that Architect and device are in-sync.
             */
            if ((m_extension.DeviceExtensionDescriptor as Descriptor) is Descriptor deviceDescriptor)
            {
                // Copies the extension descriptor's XML onto the unit and saves it. It runs when
                // the entity manager processes its update queue, not at this point in the code.
                void method()
                {
                    m_boUnit.SpecificExtensionXml = deviceDescriptor.XmlData;
                    m_dsProxy.EntityManager.SafeUpdateDS();
                }

                m_dsProxy.EntityManager.QueueUpdateWorkItem(method);
            }
        }

        /// <summary>
        /// Returns true only for a Reader device on this unit whose XML parses into a
        /// ReaderDescriptor. In every other case the out value stays -1.
        /// </summary>
        private bool ValidateReaderDevice(Guid deviceId, out int interfaceId)
        {
            interfaceId = -1;

            //Get a valid reader
            var boReader = m_dsProxy.EntityManager.GetEntity<IBODevice>(deviceId);
            // Devices from other units and devices that are not readers fail without any parsing.
            if (boReader == null || boReader.PhysicalParent != m_boUnit.EntityGuid || boReader.DeviceType != DeviceType.Reader)
            {
                return false;
            }

            //ID exists in my hash
            try
            {
                var readerDescriptor = new ReaderDescriptor { XmlData = boReader.XmlData };
                interfaceId = readerDescriptor.InterfaceID;
            }
            catch (Exception exception)
            {
                // A descriptor that fails to parse is logged and treated as invalid.
                m_logger.TraceInformation("Error: Failed to create the reader descriptor: " + exception);
                return false;
            }

            return true;
        }
    }
}
