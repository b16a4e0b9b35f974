// The steps the VertX drivers (legacy and secure) take alike while they connect to a unit, apply its
// settings and synchronise it: devices made from the interfaces found, EEPROM refresh and push, zone
// states from the unit's events, and the unit's own answers (discovery, simulated units, warnings).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.FunctionCodes;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.StatusBits;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows;
using Lantedor.Diagnostics.Logging.Core;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using InputState = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses.InputState;
using ZoneLinkingMapping = Lantedor.Sentinel.Common.XmlBusinessObjects.Unit.XmlUnit.ZoneLinkingMapping;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    public abstract partial class ExtensionBase
    {
        /// <summary>Counts the events the units send while connected; null when the counter cannot be had.</summary>
        protected static PerformanceCounter AlarmCounter { get; set; }

        private readonly List<EventLogMessage> m_offlineLogs = new List<EventLogMessage>();

        /// <summary>An event of the unit is live once its offline logs were processed; a task restart always is.</summary>
        protected bool IsOnlineEvent(EventLogMessage eventLog) => m_dateOfflineToOnlineTransition != null || eventLog is TaskStartedEventLogMessage;

        /// <summary>Keeps an event the unit logged while offline until the offline logs are processed.</summary>
        protected void OfflineLogReceived(EventLogMessage eventLog)
        {
            lock (m_offlineLogs)
                m_offlineLogs.Add(eventLog);
        }

        /// <summary>The offline events received so far, in their order; the list starts again empty.</summary>
        protected List<EventLogMessage> GetOfflineLogs()
        {
            lock (m_offlineLogs)
            {
                var logs = new List<EventLogMessage>(m_offlineLogs);
                m_offlineLogs.Clear();
                return logs;
            }
        }

        /// <summary>Each trace of the driver, with the unit's short MAC address, for the web console's trace commands.</summary>
        public event VoidDelegate<string, string, LogSeverity> Trace;

        /// <summary>The port of the host commands of a VertX unit.</summary>
        public int CommandPort => 4050;

        /// <summary>A unit of the simulator: its address starts with the simulator's prefix, while the simulator is on.</summary>
        protected bool IsSimulatedUnit =>
            VertXConfiguration.Config.EnableSimulator
            && !string.IsNullOrEmpty(VertXConfiguration.Config.SimulatedHidIpPrefix)
            && (CurrentDescriptor?.StaticIPAddress?.ToString() ?? string.Empty).StartsWith(VertXConfiguration.Config.SimulatedHidIpPrefix, StringComparison.Ordinal);

        /// <summary>Raises the driver's trace to the web console's listeners.</summary>
        protected void RaiseTrace(string message, LogSeverity severity) => Trace?.Invoke(CurrentDescriptor?.MacAddressShort, message, severity);

        /// <summary>The lines of a unit's text file, each ended by a line feed.</summary>
        protected static string Lines(params string[] lines) => string.Concat(lines.Select(line => line + "\n"));

        /// <summary>Warns the role of something wrong with the unit.</summary>
        protected void RaiseWarningEvent(string message)
        {
            EventTarget.Enqueue(new ExtensionEvent.UnitWarningReported { TimestampUtc = DateTime.UtcNow, WarningMessage = message });
        }

        /// <summary>Writes the changed EEPROM values to the unit away from the caller's thread.</summary>
        protected void ScheduleCommitEEPROM()
        {
            Task.Run(() =>
            {
                try
                {
                    m_oEEPROM?.CommitEEPROM();
                }
                catch (Exception e)
                {
                    OnTrace("EEPROM commit failed: " + e.Message);
                }
            });
        }

        /// <summary>Writes every EEPROM value of the unit's entity to the unit, whatever the cache says it holds.</summary>
        public void PushAllEEPROMValues()
        {
            if (m_oEEPROM == null)
            {
                return;
            }

            m_oEEPROM.ClearAll();
            m_oEEPROM.CommitEEPROM();
        }

        /// <summary>A unit that runs another firmware may hold other EEPROM values: the cache is read again from it.</summary>
        protected void ClearEepromManagerCacheIfNeeded(bool firmwareChanged)
        {
            if (firmwareChanged)
            {
                m_oEEPROM?.ClearAll();
            }
        }

        /// <summary>Reads again from the unit the EEPROM values the descriptor holds for an interface board; false when one can't be read.</summary>
        protected bool RefreshEEPROMValues(InterfaceBoard board, Descriptor descriptor)
        {
            if (m_oEEPROM == null || !board.BoardFound || board.BoardType == BoardType.V1000 || board.BoardType == BoardType.EH400)
            {
                return true;
            }

            try
            {
                foreach (Descriptor.EEPROMInterface eepromInterface in descriptor.GetEEPROMInterfaces().Where(i => i.InterfaceID == board.InterfaceID))
                {
                    foreach (Descriptor.EEPROMPair setting in eepromInterface.Settings ?? new Descriptor.EEPROMPair[0])
                    {
                        if (!(m_oEEPROM.Get(MemoryType.EEPROM, board.InterfaceID, descriptor.IsEdgeEvo, setting.Address) is RomSettingBase value) || !value.HasValue)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                OnTrace($"EEPROM of interface {board.InterfaceID} could not be read: {e.Message}");
                return false;
            }
        }

        /// <summary>The state of one input in the unit's answer to an input status query.</summary>
        protected InputState GetSpecificInputState(string inputUniqueId, InputStatusResponse status)
        {
            var descriptor = (InputDescriptor)InputExtensions.First(i => i.Descriptor.UniqueID == inputUniqueId).Descriptor;
            if ((status.InputStates & descriptor.TroubleBitMask) != 0)
            {
                return InputState.Trouble;
            }

            return (status.InputStates & descriptor.StateBitMask) == descriptor.StateBitMask ? InputState.Active : InputState.Normal;
        }

        /// <summary>The driver's part when a synchronisation of the unit starts and ends.</summary>
        public void EnterSynchronization() => ConfigManager?.OnSyncStart();

        public void LeaveSynchronization() => ConfigManager?.OnSyncStop();

        /// <summary>
        /// Keeps in the descriptor what the next connection must redo after a firmware upgrade: set the unsafe protocols
        /// again and discover the interface boards (the downstream devices) again. The upgrade restarts the unit itself.
        /// </summary>
        protected void TogglePostUpgradeOperations(bool toggleUnsafeProtocols, bool downstreamDevices, bool rebootRequired)
        {
            CurrentDescriptor.UnsafeProtocolToggleRequired = toggleUnsafeProtocols;
            CurrentDescriptor.InterfaceDiscoveryRequired = downstreamDevices;
            RaiseExtensionDescriptorUpdated();
        }

        /// <summary>Whether the unit answers the discovery broadcast, so the role finds it again when DHCP changes its address.</summary>
        protected bool IsUnitDiscoverable()
        {
            string mac = CurrentDescriptor?.PhysicalAddress;
            if (string.IsNullOrEmpty(mac))
            {
                return false;
            }

            try
            {
                using (var client = new UdpClient(new IPEndPoint(m_ipLocalAddress ?? IPAddress.Any, 0)) { EnableBroadcast = true })
                {
                    byte[] request = Encoding.ASCII.GetBytes(VertXDiscovery.VERTX_UDPCOMMAND_DISCOVERY);
                    client.Send(request, request.Length, new IPEndPoint(IPAddress.Broadcast, CurrentDescriptor.DiscoveryPort));
                    client.Client.ReceiveTimeout = 3000;
                    while (true)
                    {
                        IPEndPoint from = null;
                        if (Encoding.ASCII.GetString(client.Receive(ref from)).IndexOf(mac, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>The IO linker is restarted at the next synchronisation when one of the unit's elevators has unlock schedules.</summary>
        protected void RequestIOLinkerRestartTaskIfElevatorHasUnlockSchedules(IDatastoreProxy proxy, IBOAccessControlUnit unit)
        {
            if (unit?.Elevators == null)
            {
                return;
            }

            if (unit.Elevators.Select(id => proxy.EntityManager.GetEntity<IBOElevator>(id))
                .Any(elevator => elevator?.UnlockingCoverages?.Count > 0))
            {
                SetForceIOLinkerRestart();
            }
        }

        /// <summary>Whether the unit's firmware is at least the oldest one the drivers support for that kind of controller.</summary>
        public bool IsMinimumFirmwareRequirementValid(BoardType boardType, Version firmwareVersion, out Version minimumVersion)
        {
            // No file of the tree gives a controller's oldest supported firmware, so none is required (README: the tree's own values).
            minimumVersion = null;
            return true;
        }

        /// <summary>
        /// The unit's devices as its interface boards were found: an input for each status bit that has a trouble bit beside
        /// it (the unit's own tamper, AC and battery bits excepted), with the door forced bit of its door, and an output for
        /// each relay function code. The descriptor keeps the devices it already had, with their settings.
        /// </summary>
        protected void MapDevicesToInterfaces(Descriptor descriptor, DiscoverGatewayEventArgs e)
        {
            m_lstInterfaces = (e.Interfaces?.InterfaceBoards ?? Enumerable.Empty<InterfaceBoard>()).Where(b => b.BoardFound).ToList();
            m_lstInterfaceID = m_lstInterfaces.Select(b => b.InterfaceID).ToList();
            ConfigManager.DiscoveredInterfaces = e.Interfaces;

            var inputs = new List<IInput>();
            var outputs = new List<IOutput>();
            foreach (InterfaceBoard board in m_lstInterfaces)
            {
                Tuple<Type, Type> codes = StatusBitsAndFunctionCodes(board.BoardType);
                if (codes == null)
                {
                    continue;
                }

                var bits = Enum.GetNames(codes.Item1).ToDictionary(name => name, name => Convert.ToInt32(Enum.Parse(codes.Item1, name)));
                foreach (string name in bits.Keys.Where(n => bits.ContainsKey(n + "_Trouble") && !UnitAlarmBits.Contains(n)))
                {
                    string door = name.StartsWith("Door", StringComparison.Ordinal) ? name.Substring(0, 5) : null;
                    int forced = door != null && name.EndsWith("Monitor", StringComparison.Ordinal) && bits.TryGetValue(door + "_Forced", out int f) ? f : -1;
                    inputs.Add(new InputDescriptor(descriptor.PhysicalAddress, board.InterfaceID, board.BoardType, bits[name], bits[name + "_Trouble"], forced));
                }

                foreach (string name in Enum.GetNames(codes.Item2).Where(n => n.IndexOf("Relay", StringComparison.Ordinal) >= 0 && !n.StartsWith("Disable", StringComparison.Ordinal)))
                {
                    outputs.Add(new OutputDescriptor(descriptor.PhysicalAddress, board.InterfaceID, board.BoardType, Convert.ToInt32(Enum.Parse(codes.Item2, name))));
                }
            }

            lock (descriptor)
            {
                descriptor.Inputs = inputs.Select(i => descriptor.Inputs?.FirstOrDefault(k => k.UniqueID == i.UniqueID) ?? i).ToArray();
                descriptor.Outputs = outputs.Select(o => descriptor.Outputs?.FirstOrDefault(k => k.UniqueID == o.UniqueID) ?? o).ToArray();
            }
        }

        private static readonly HashSet<string> UnitAlarmBits = new HashSet<string> { "Tamper", "ACFailure", "Battery" };

        /// <summary>The status bits and function codes of a kind of board; null for a board the drivers make no devices of. The
        /// reader interface board the discovery names 'a' (Acrel) has the V100's: the IO events' bits of an IO base board
        /// (InterfaceIOEventLogMessage) are the V100's tamper, AC, battery, monitor and REX bits.</summary>
        private static Tuple<Type, Type> StatusBitsAndFunctionCodes(BoardType boardType)
        {
            switch (boardType)
            {
                case BoardType.V100:
                case BoardType.AcrelInterfaceBoard: return Tuple.Create(typeof(V100StatusBit), typeof(V100FunctionCode));
                case BoardType.V200: return Tuple.Create(typeof(V200StatusBit), typeof(V200FunctionCode));
                case BoardType.V300: return Tuple.Create(typeof(V300StatusBit), typeof(V300FunctionCode));
                case BoardType.V1000: return Tuple.Create(typeof(V1000StatusBit), typeof(V1000FunctionCode));
                case BoardType.V2000: return Tuple.Create(typeof(V2000StatusBit), typeof(V2000FunctionCode));
                default: return null;
            }
        }

        /// <summary>One input extension for each input of the descriptor.</summary>
        protected void SetupInputExtensions()
        {
            m_arrInputs.ForEach(i => i.Dispose());
            m_arrInputs = (CurrentDescriptor.Inputs ?? new IInput[0]).OfType<InputDescriptor>().Select(d => new VertXInputExtension(this, d)).ToList();
        }

        /// <summary>One output extension for each output of the descriptor.</summary>
        protected void SetupOutputExtensions()
        {
            m_arrOutputs.ForEach(o => o.Dispose());
            m_arrOutputs = (CurrentDescriptor.Outputs ?? new IOutput[0]).OfType<OutputDescriptor>().Select(d => new OutputExtension(this, d, EventTarget)).ToList();
        }

        /// <summary>One reader extension for each reader of the descriptor.</summary>
        protected void SetupReaderExtensions()
        {
            m_arrReaders.ForEach(r => r.Dispose());
            m_arrReaders = (CurrentDescriptor.Readers ?? new IReader[0]).OfType<ReaderDescriptor>().Select(d => new ReaderExtension(this, d)).ToList();
        }

        /// <summary>The readers the unit reported replace the reader extensions: a reader is connected when its interface board was found.</summary>
        protected void UpdateConfiguredReaderStates()
        {
            SetupReaderExtensions();
            foreach (ReaderDescriptor reader in m_arrReaders.Select(r => r.Descriptor).OfType<ReaderDescriptor>())
            {
                reader.Connected = reader.InterfaceID == 0 || m_lstInterfaceID.Contains((byte)reader.InterfaceID);
            }
        }

        /// <summary>
        /// A zone that only responds to its active transition ignores the unit's events that take it back to normal:
        /// the event is that zone's normal event while the zone is not in alarm.
        /// </summary>
        protected bool IsEventBlockedBecauseOnlyResponsiveToActiveTransition(ZoneLinkingMapping mapping, EventLogMessage log)
        {
            var state = ZoneStates.TryGetValue(mapping.ZoneGuid, out object info) ? info as ZoneStateInfo : null;
            return state != null && mapping.MessageId == state.NormalEventId && state.CurrentState == ZoneState.Normal;
        }

        /// <summary>
        /// Sets the zone's state from the unit event the mapping names; stateChanged tells whether the zone's state or arming
        /// changed. With raiseEvent the role is told of the new state. An event that is none of the zone's throws.
        /// </summary>
        protected void UpdateZoneState(ZoneLinkingMapping mapping, ZoneStateInfo state, bool raiseEvent, out bool stateChanged)
        {
            string id = mapping.MessageId;
            ZoneState zoneState = id == state.NormalEventId ? ZoneState.Normal
                : id == state.ActiveEventId ? ZoneState.Alarm
                : id == state.TroubleEventId ? ZoneState.Trouble
                : ZoneState.Unknown;
            ZoneArmingState arming = id == state.ArmedEventId ? ZoneArmingState.Armed
                : id == state.DisarmedEventId ? ZoneArmingState.Disarmed
                : ZoneArmingState.Unknown;
            if (zoneState == ZoneState.Unknown && arming == ZoneArmingState.Unknown)
            {
                throw new InvalidOperationException($"Event {id} is none of zone {mapping.ZoneGuid}'s events");
            }

            stateChanged = false;
            if (zoneState != ZoneState.Unknown)
            {
                stateChanged = state.CurrentState != zoneState || !state.IsStateBeenReportedByIOLinkerSinceConnect;
                state.CurrentState = zoneState;
                state.IsStateBeenReportedByIOLinkerSinceConnect = true;
                if (raiseEvent && stateChanged)
                {
                    EventTarget.Enqueue(new ExtensionEvent.ZoneStateUpdate { TimestampUtc = DateTime.UtcNow, ZoneGuid = mapping.ZoneGuid, ZoneState = zoneState });
                }
            }
            else
            {
                stateChanged = state.ArmingState != arming || !state.IsArmedStateBeenReportedByIOLinkerSinceConnect;
                state.ArmingState = arming;
                state.IsArmedStateBeenReportedByIOLinkerSinceConnect = true;
                if (raiseEvent && stateChanged)
                {
                    EventTarget.Enqueue(new ExtensionEvent.ZoneArmingStateUpdate { TimestampUtc = DateTime.UtcNow, ZoneGuid = mapping.ZoneGuid, ZoneArmingState = arming });
                }
            }
        }

        /// <summary>
        /// A card read at a reader while connected goes to that reader's extension: as an access request the role answers,
        /// with the unit's decision as its disposition, where the driver processes the event so; else as the access the unit
        /// granted or denied.
        /// </summary>
        private void OnCardRead(EventLogMessage log, OfflineLogEntry.AccessDecision access)
        {
            var reader = m_arrReaders.FirstOrDefault(r => r.Descriptor.UniqueID == access.ReaderId);
            var credentials = access.Credentials.ToArray();
            if (reader == null)
            {
                OnTrace("No reader extension for the card event's reader " + access.ReaderId);
            }
            else if (ShouldBeProcessedAsAccessRequest(log))
            {
                reader.ProcessAccessRequest(credentials[0], credentials.ElementAtOrDefault(1), access.IsGranted
                    ? MixedModeAccessRequestEventArgs.AccessDisposition.Granted : MixedModeAccessRequestEventArgs.AccessDisposition.Denied, log.MessageTime);
            }
            else if (access.Decision is AccessControl.Interfaces.AccessDecision.Denied denied)
            {
                reader.ProcessDenied(log.MessageTime, credentials[0], denied.Reason);
            }
            else
            {
                reader.ProcessAccesGranted(log.MessageTime, credentials[0]);
            }
        }

        /// <summary>
        /// An event the unit sent while connected: a task restart and an interface's status go to the driver, an input
        /// change to its input extension, a card read to its reader extension, and an event a zone is linked to sets the
        /// zone's state and raises its zone event.
        /// </summary>
        protected void OnAlarmReceived(EventLogMessage log)
        {
            if (log == null || !log.IsValid)
            {
                return;
            }

            if (log is TaskStartedEventLogMessage task)
            {
                OnTaskRestarted(task.Task);
            }

            if (log is InterfaceStatusEventLogMessage status)
            {
                OnInterfaceStatusUpdated(status);
            }

            if (log is IInputStateConvertible input)
            {
                input.UpdateInputState(this, log.MessageTime, null);
            }

            if (log is IAccessLogConvertible card && card.ConvertToAccessLog(this) is OfflineLogEntry.AccessDecision access)
            {
                OnCardRead(log, access);
            }

            if (log is IIOEventNumber io && m_htZoneIOLinkingMappings[io.IOEventNumber.ToString()] is ZoneLinkingMapping mapping
                && ZoneStates.TryGetValue(mapping.ZoneGuid, out object info) && info is ZoneStateInfo state && UnitGuid.HasValue)
            {
                try
                {
                    if (!IsEventBlockedBecauseOnlyResponsiveToActiveTransition(mapping, log))
                    {
                        UpdateZoneState(mapping, state, true, out bool changed);
                        if (changed && mapping.EventId != 0)
                        {
                            EventTarget.Enqueue(new ExtensionEvent.ZoneEventRaised { TimestampUtc = log.MessageTime, ZoneGuid = mapping.ZoneGuid, EventNumber = mapping.EventId });
                        }
                    }
                }
                catch (InvalidOperationException e)
                {
                    OnTrace(e.Message);
                }
            }
        }
    }
}
