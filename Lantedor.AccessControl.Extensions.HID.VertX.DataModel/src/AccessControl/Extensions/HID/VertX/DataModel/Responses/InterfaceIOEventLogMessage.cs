/*
 * Parses a VertX IO event log line into an event number (token 10) and a status token (token 11),
 * derives an input state from them, and passes that state to the unit's inputs, readers, outputs
 * and door logic. The static UpdateInputState runs the handlers in a fixed order: input state
 * change, AC fail, battery fail, tamper, then door forced and door held. The last two run only
 * while fProcessed is still false. A non-null InputStateLog list turns on offline mode, in which
 * most handlers append log entries instead of acting on live extensions. A per-unit HashSet from
 * ActiveRexManager keeps request-to-exit keys across calls, and an active key suppresses a
 * forced-door event on the matching interface and reader slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.Synergis.Common.Enumerations;
using InputStateLog = Lantedor.Synergis.Common.Interfaces.DeviceExtension.InputStateLog;
using IReaders = Lantedor.Sentinel.Common.Interfaces.DeviceExtension.IReader;
using IBODevice = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBODevice;
using IBOAccessControlUnit = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessControlUnit;
using IBOAccessPoint = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBOAccessPoint;
using Lantedor.Sentinel.DeviceExtension;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses
{
	public class InterfaceIOEventLogMessage : ReaderEventLogMessage, IInputStateConvertible, IIOEventNumber
	{
		/// <summary>
		/// Status token from field 11. It keeps its initial value when the line has fewer than 12
		/// tokens.
		/// </summary>
		readonly string m_sStat = string.Empty;
		/// <summary>
		/// Event number from field 10. It stays 0 when parsing fails or tokens are missing, and 0
		/// maps to no input bit and to none of the event tests below.
		/// </summary>
		readonly uint m_nIOEventNumber;
		public InputState InputState
		{
			// Worked cases: Stat "1" with event 1105 gives Trouble, Stat "1" with 1003 gives
			// Active, and Stat "0" with 1105 gives OffTrouble. Any Stat other than "1" falls to
			// the OffTrouble/Normal side.
			get
			{
				// Stat == 0 ==> Normal, Stat == 1 ==> Active.
				// EventNumber >= 1100 && EventNumber <= 1118 are Off/Trouble Events.
				if (m_sStat == "1")
				{
					if (m_nIOEventNumber >= 1100 && m_nIOEventNumber <= 1118)
						return InputState.Trouble;

					return InputState.Active;
				}

				if (m_nIOEventNumber >= 1100 && m_nIOEventNumber <= 1118)
					return InputState.OffTrouble;

				return InputState.Normal;
			}
		}

		public uint IOEventNumber => m_nIOEventNumber;
		public string Stat => m_sStat;

		/// <summary>
		/// Counts as a reader message only when the base class resolved a nonzero reader id.
		/// </summary>
		public override bool IsEventReaderMessage => ReaderId != 0;

		public InterfaceIOEventLogMessage(string sData, IReaders[] arrReaders)
			: base(sData, arrReaders)
		{
			// Fields are parsed only when the base parse succeeded and produced tokens.
			if (IsValid && m_arrTokens != null)
			{
				// A shorter token array leaves both fields at their defaults and does not by
				// itself clear IsValid.
				if (m_arrTokens.Length >= 12)
				{
					// A parse failure marks the message invalid, but Stat is still read from field
					// 11.
					if (!uint.TryParse(m_arrTokens[10], out m_nIOEventNumber))
						IsValid = false;

					m_sStat = m_arrTokens[11];
				}
			}
		}

		/// <summary>
		/// Passes this message's interface, event number and derived state to the static
		/// dispatcher. A non-null inputStateLogs selects offline logging.
		/// </summary>
		public void UpdateInputState(
			ExtensionBase oExtension,
			DateTime dtTimestamp,
			List<InputStateLog> inputStateLogs)
		{
			// VertX IO Event, the bit 100 of the event number declares
			// the change in Alarm or trouble (1100 -> 1118) event
			UpdateInputState(
				oExtension,
				(int)InterfaceId,
				IOEventNumber,
				InputState,
				dtTimestamp,
				inputStateLogs);
		}

		/// <summary>
		/// For each access point of the input's device that is a request-to-exit on a door, this
		/// finds the door's reader and adds or removes the key
		/// "readerInterface|slot|event|inputInterface" in activeRex. With several readers only the
		/// position 0 reader is used, as slot 1. With a single reader, position 0 maps to slot 1
		/// and position 1 maps to slot 2, and other positions add nothing.
		/// </summary>
		private static void GetTheConfiguredRexInputUsedByDoor(
			ExtensionBase oExtension,
			IBODevice boDevice,
			InputDescriptor oInputDesc,
			uint nIOEventNumber,
			InputState eState,
			HashSet<string> activeRex)
		{
			var unit = oExtension.ProxyUnit;
			foreach (var accessPointGuid in boDevice.AccessPoint)
			{
				var bOAccessPoint = oExtension.DSProxy.EntityManager.GetEntity<IBOAccessPoint>(accessPointGuid);
				if (bOAccessPoint == null || bOAccessPoint.Door == Guid.Empty)
					continue;

				// It's a request to exit monitor
				if (bOAccessPoint.AccessPointType == AccessPointType.RequestToExit)
				{
					var readers = oExtension.DSProxy.EntityManager.GetEntity<Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities.IBODoor>(bOAccessPoint.Door).Readers.ToArray();
					if (!readers.Any())
						continue;

					if (readers.Count() > 1)
					{
						var doorReader = GetReader1(readers, unit.ExtensionType);
						if (doorReader != null)
						{
							// Example: reader interface 2, event 1003 and input interface 2 give
							// "2|1|1003|2".
							var doorReaderAccessPoint = $"{doorReader.InterfaceID}|{1}|{nIOEventNumber}|{oInputDesc.InterfaceID}";
							PopulateActiveRex(activeRex, eState, doorReaderAccessPoint);
						}
					}
					else
					{
						foreach (var readerBoDevice in readers)
						{
							var vertXReader = GetVertXReader(readerBoDevice.XmlData, unit.ExtensionType);
							if (vertXReader != null)
							{
								switch (vertXReader.ReaderPosition)
								{
									case 0:
									{
										var rexAlarmAccessPoint1 = $"{vertXReader.InterfaceID}|{1}|{nIOEventNumber}|{oInputDesc.InterfaceID}";
										PopulateActiveRex(activeRex, eState, rexAlarmAccessPoint1);
										break;
									}
									case 1:
									{
										var rexAlarmAccessPoint2 = $"{vertXReader.InterfaceID}|{2}|{nIOEventNumber}|{oInputDesc.InterfaceID}";
										PopulateActiveRex(activeRex, eState, rexAlarmAccessPoint2);
										break;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the first reader whose resolved descriptor has ReaderPosition 0. Unresolved
		/// descriptors and other positions become null and are skipped, so the result is null when
		/// no reader qualifies.
		/// </summary>
		private static ReaderDescriptor GetReader1(IEnumerable<IBODevice> readers, byte extensionType)
		{
			return readers
				.Select(boDevice => GetVertXReader(boDevice.XmlData, extensionType))
				.Select(oVertXReader => (oVertXReader?.ReaderPosition != 0) ? null : oVertXReader)
				.FirstOrDefault(oVertXReader => oVertXReader != null);
		}

		private static ReaderDescriptor GetVertXReader(string xmlData, byte extensionType)
		{
			// The 'as' cast yields null when the manager returns something other than a
			// ReaderDescriptor.
			return DeviceExtensionManager.Instance.GetReader(extensionType, xmlData) as ReaderDescriptor;
		}

		/// <summary>
		/// Only Active adds the key; Normal, Trouble and OffTrouble all remove it. Adding a key
		/// that is already present has no effect in a HashSet.
		/// </summary>
		private static void PopulateActiveRex(HashSet<string> activeRex, InputState eState, string customStringForDoor)
		{
			if (eState == InputState.Active)
			{
				activeRex.Add(customStringForDoor);
			}
			else
			{
				activeRex.Remove(customStringForDoor);
			}
		}

		internal static void UpdateInputState(
			ExtensionBase oExtension,
			int interfaceId,
			uint nIOEventNumber,
			InputState eState,
			DateTime dtTimestamp,
			List<InputStateLog> inputStateLogs)
		{
			// Requires UnitGuid to have a value, because Nullable.Value throws otherwise. The set
			// is shared per unit, so REX keys persist between events.
			var activeRex = ActiveRexManager.GetList(oExtension.UnitGuid.Value);
			var desc = (Descriptor)oExtension.DeviceExtensionDescriptor;
			// Offline mode is signalled only by a non-null log list.
			var isOffline = inputStateLogs != null;
			bool fProcessed = false;

			// Input state change runs first, so REX keys are updated before
			// ShouldDoorForceBeIgnored reads them in the same call.
			ProcessInputStateChange(oExtension, activeRex, interfaceId, nIOEventNumber, eState, dtTimestamp, inputStateLogs, isOffline, ref fProcessed);
			ProcessAcFail(oExtension, desc, nIOEventNumber, eState, dtTimestamp, inputStateLogs, isOffline);
			ProcessBatFail(oExtension, desc, nIOEventNumber, eState, dtTimestamp, inputStateLogs, isOffline);
			ProcessTamper(oExtension, interfaceId, nIOEventNumber, eState, dtTimestamp, inputStateLogs, isOffline);

			// Door forced is checked only when no configured input claimed the event number as one
			// of its bits.
			if (!fProcessed)
				ProcessDoorForcedOpen(oExtension, activeRex, interfaceId, nIOEventNumber, eState, dtTimestamp, inputStateLogs, isOffline, ref fProcessed);

			// Door held is skipped when an earlier handler set fProcessed, which includes an
			// active forced-open event.
			if (!fProcessed)
				ProcessDoorHeldOpen(oExtension, interfaceId, nIOEventNumber, eState, dtTimestamp, inputStateLogs, isOffline);
		}

		private static void ProcessInputStateChange(
			ExtensionBase oExtension,
			HashSet<string> usedRexList,
			int interfaceId,
			uint nIOEventNumber,
			InputState eState,
			DateTime dtTimestamp,
			ICollection<InputStateLog> inputStateLogs,
			bool isOffline,
			ref bool fProcessed)
		{
			if (!oExtension.UnitGuid.HasValue)
			{
				return;
			}

			var unitGuid = oExtension.UnitGuid.Value;

			// IO Event, the bit 100 of the event number declares
			// the change in Alarm or trouble (1100 -> 1118) event
			foreach (VertXInputExtension oInputExtension in oExtension.InputExtensions)
			{
				var inputDesc = oInputExtension.Descriptor as InputDescriptor;
				// The bit index depends on the input's board type, so the same event number can
				// match different inputs on different boards.
				int nInputBit = GetInputBitIndex(inputDesc.Board, nIOEventNumber);

				if (nInputBit != -1 &&
					inputDesc.InterfaceID == interfaceId &&
					inputDesc.InputID == nInputBit)
				{
					var boDevice = GetDevice(oExtension, inputDesc);
					// REX bookkeeping runs only when the input is linked to a device that has
					// access points.
					if (boDevice != null && boDevice.AccessPoint.Any())
					{
						GetTheConfiguredRexInputUsedByDoor(oExtension, boDevice, inputDesc, nIOEventNumber, eState, usedRexList);
					}

					if (nInputBit == inputDesc.InputID)
					{
						// Offline, the derived state is logged as-is. Online, Active and Normal
						// set the current state, while Trouble and OffTrouble toggle the trouble
						// flag on or off.
						switch (eState)
						{
							case InputState.Active:
								if (isOffline)
								{
									inputStateLogs.Add(new InputStateLog(unitGuid, dtTimestamp, inputDesc.UniqueID, Synergis.Common.Enumerations.InputState.Active));
								}
								else
								{
									oInputExtension.SetCurrentState(eState, dtTimestamp, isOffline);
								}
								break;
							case InputState.Normal:
								if (isOffline)
								{
									inputStateLogs.Add(new InputStateLog(unitGuid, dtTimestamp, inputDesc.UniqueID, Synergis.Common.Enumerations.InputState.Normal));
								}
								else
								{
									oInputExtension.SetCurrentState(eState, dtTimestamp, isOffline);
								}
								break;
							case InputState.OffTrouble:
								if (isOffline)
								{
									inputStateLogs.Add(new InputStateLog(unitGuid, dtTimestamp, inputDesc.UniqueID, Synergis.Common.Enumerations.InputState.OffTrouble));
								}
								else
								{
									oInputExtension.IsTrouble(false, dtTimestamp, isOffline);
								}
								break;
							case InputState.Trouble:
								if (isOffline)
								{
									inputStateLogs.Add(new InputStateLog(unitGuid, dtTimestamp, inputDesc.UniqueID, Synergis.Common.Enumerations.InputState.Trouble));
								}
								else
								{
									oInputExtension.IsTrouble(true, dtTimestamp, isOffline);
								}
								break;
						}

						fProcessed = true;
						return;
					}
				}
			}
		}

		private static void ProcessAcFail(
			ExtensionBase oExtension,
			Descriptor desc,
			uint nIOEventNumber,
			InputState eState,
			DateTime dtTimestamp,
			ICollection<InputStateLog> inputStateLogs,
			bool isOffline)
		{
			// Needs both the descriptor's MonitorACFailed flag and event 1001 or 1101.
			if (!(desc.MonitorACFailed && IsACFailEvent(nIOEventNumber)))
			{
				return;
			}

			// Only an offline Active event is logged, as StatusChange. Every other case, including
			// offline non-active events, goes to the live ProcessACFail.
			if (isOffline && eState == InputState.Active)
			{
				inputStateLogs.Add(new InputStateLog(oExtension.UnitGuid.Value, EventType.StatusChange, dtTimestamp, null));
			}
			else
			{
				oExtension.ProcessACFail(dtTimestamp, eState.ConvertToDeviceExtensionInputState());
			}
		}

		private static void ProcessBatFail(
			ExtensionBase oExtension,
			Descriptor desc,
			uint nIOEventNumber,
			InputState eState,
			DateTime dtTimestamp,
			ICollection<InputStateLog> inputStateLogs,
			bool isOffline)
		{
			// Same pattern as AC fail, but for event 1002 or 1102 and the MonitorBatFailed flag.
			if (!(desc.MonitorBatFailed && IsBatFailEvent(nIOEventNumber)))
			{
				return;
			}

			if (isOffline && eState == InputState.Active)
			{
				inputStateLogs.Add(new InputStateLog(oExtension.UnitGuid.Value, EventType.BatteryFailureChange, dtTimestamp, null));
			}
			else
			{
				oExtension.ProcessBatteryFail(dtTimestamp, eState.ConvertToDeviceExtensionInputState());
			}
		}


		private static void ProcessTamper(
			ExtensionBase oExtension,
			int interfaceId,
			uint nIOEventNumber,
			InputState eState,
			DateTime dtTimestamp,
			ICollection<InputStateLog> inputStateLogs,
			bool isOffline)
		{
			if (!IsTamperEvent(nIOEventNumber))
			{
				return;
			}

			if (!oExtension.UnitGuid.HasValue)
			{
				return;
			}

			var unitGuid = oExtension.UnitGuid.Value;

			// The extension decides whether the tamper change is propagated and supplies the
			// resulting tamperState; nothing is sent when it returns false.
			if (!oExtension.ProcessTamperChange(interfaceId, eState, dtTimestamp, out var tamperState))
				return;

			foreach (ReaderExtension oReaderExtension in oExtension.ReaderExtensions)
			{
				var readerDesc = oReaderExtension.Descriptor as ReaderDescriptor;
				// Interface 32 applies the tamper to every reader; otherwise only readers on the
				// event's interface receive it.
				if (readerDesc.InterfaceID == interfaceId || interfaceId == 32)
				{
					// Only Active or Trouble tamper states are propagated, so a return to normal
					// produces no per-device call here. Offline entries use EventType.Entry with
					// the device's unique id.
					if (tamperState == InputState.Active ||
						tamperState == InputState.Trouble)
					{
						if (isOffline)
						{
							inputStateLogs.Add(new InputStateLog(unitGuid, EventType.Entry, dtTimestamp, readerDesc.UniqueID));
						}
						else
						{
							oReaderExtension.ProcessTamper(dtTimestamp, interfaceId);
						}
					}
				}
			}

			// Inputs follow the same interface-or-32 rule as readers.
			foreach (VertXInputExtension oInputExtension in oExtension.InputExtensions)
			{
				var inputDesc = oInputExtension.Descriptor as InputDescriptor;
				if (inputDesc.InterfaceID == interfaceId || interfaceId == 32)
				{
					if (tamperState == InputState.Active ||
						tamperState == InputState.Trouble)
					{
						if (isOffline)
						{
							inputStateLogs.Add(new InputStateLog(unitGuid, EventType.Entry, dtTimestamp, inputDesc.UniqueID));
						}
						else
						{
							oInputExtension.RaiseTamper(dtTimestamp);
						}
					}
				}
			}

			// Outputs follow the same rule as well.
			foreach (OutputExtension oOutputExtension in oExtension.OutputExtensions)
			{
				var outputDesc = oOutputExtension.Descriptor as OutputDescriptor;
				if (outputDesc.InterfaceID == interfaceId || interfaceId == 32)
				{
					if (tamperState == InputState.Active ||
						tamperState == InputState.Trouble)
					{
						if (isOffline)
						{
							inputStateLogs.Add(new InputStateLog(unitGuid, EventType.Entry, dtTimestamp, outputDesc.UniqueID));
						}
						else
						{
							oOutputExtension.OnTamper(dtTimestamp, interfaceId);
						}
					}
				}
			}
		}

		private static void ProcessDoorForcedOpen(ExtensionBase oExtension,
			HashSet<string> usedRexList,
			int interfaceId,
			uint nIOEventNumber,
			InputState eState,
			DateTime dtTimestamp,
			ICollection<InputStateLog> inputStateLogs,
			bool isOffline,
			ref bool fProcessed)
		{
			if (!oExtension.UnitGuid.HasValue)
			{
				return;
			}

			var unitGuid = oExtension.UnitGuid.Value;

			foreach (VertXInputExtension oInputExtension in oExtension.InputExtensions)
			{
				var inputDesc = oInputExtension.Descriptor as InputDescriptor;

				// The forced-door event number depends on both board type and input id; see
				// IsDoorForcedEvent.
				if (inputDesc.InterfaceID == interfaceId &&
					IsDoorForcedEvent(inputDesc.Board, inputDesc.InputID, nIOEventNumber))
				{
					// Skips the input when an active REX key starts with this interface and slot.
					// Example: interface 3 with event 1019 looks for prefix "3|1", which matches
					// "3|1|1003|3".
					if (ShouldDoorForceBeIgnored(
							inputDesc.Board,
							inputDesc.InputID,
							usedRexList,
							inputDesc.InterfaceID,
							nIOEventNumber))
						continue;

					if (eState == InputState.Active)
					{
						// Offline, the event is both logged and passed to DoorForcedOpen with
						// isOffline set to true.
						if (isOffline)
						{
							inputStateLogs.Add(new InputStateLog(unitGuid, EventType.DoorForced, dtTimestamp, inputDesc.UniqueID));
							oInputExtension.DoorForcedOpen(dtTimestamp, isOffline);
						}
						else
						{
							oInputExtension.DoorForcedOpen(dtTimestamp, isOffline);
						}

						// Only the Active case claims the event, so a Normal forced event still
						// lets the door-held check run.
						fProcessed = true;
					}
					else if (eState == InputState.Normal)
					{
						// A Normal event resets the input's state in both online and offline
						// modes.
						oInputExtension.SetCurrentState(eState, dtTimestamp, isOffline);
					}
				}
			}
		}

		private static void ProcessDoorHeldOpen(ExtensionBase oExtension,
			int interfaceId,
			uint nIOEventNumber,
			InputState eState,
			DateTime dtTimestamp,
			ICollection<InputStateLog> inputStateLogs,
			bool isOffline)
		{
			// Unlike the other handlers, this one also stops when the unit has no proxy entity.
			if (!oExtension.UnitGuid.HasValue)
			{
				return;
			}

			var unitGuid = oExtension.UnitGuid.Value;

			var boAccessControlUnit = oExtension.ProxyUnit;
			if (boAccessControlUnit == null)
				return;

			foreach (VertXInputExtension oInputExtension in oExtension.InputExtensions)
			{
				var inputDesc = oInputExtension.Descriptor as InputDescriptor;

				bool eventNumberConcernsInput = false;

				if (inputDesc.InterfaceID == interfaceId)
				{
					var eBoardType = inputDesc.Board;

					// For extension subtype 7, an input counts only when its device has access
					// points and the first of them is a door monitor on a door. The descriptor is
					// fetched again on each iteration.
					if (DeviceExtensionManager.Instance.GetDescriptor(boAccessControlUnit.ExtensionType, boAccessControlUnit.SpecificExtensionXml).ExtensionSubType == 7 &&
						(!IsTheDeviceConfiguredAndHaveAccessPoints(oExtension, inputDesc, out var boDevice) ||
						 !DoesTheDeviceHaveDoorConfiguredAndInputDoorMonitor(oExtension, boDevice, out var accessPoint)))
					{
						continue;
					}

					eventNumberConcernsInput = IsDoorOpenTooLongEvent(eBoardType, inputDesc.InputID, nIOEventNumber);
				}

				// Only an Active door-held event is raised or logged; other states are ignored.
				if (eventNumberConcernsInput && eState == InputState.Active)
				{
					if (isOffline)
					{
						inputStateLogs.Add(new InputStateLog(unitGuid, EventType.DoorHeld, dtTimestamp, inputDesc.UniqueID));
					}
					else
					{
						oInputExtension.DoorOpenTooLong(dtTimestamp);
					}
				}
			}
		}

		/// <summary>
		/// Scans the unit's devices, builds an InputDescriptor from each input device's XML, and
		/// returns the first device with the same interface and input id.
		/// </summary>
		private static IBODevice GetDevice(ExtensionBase extension, InputDescriptor oInputDesc)
		{
			var datastoreProxy = extension.Proxy;
			var accessUnit = extension.ProxyUnit;
			if (accessUnit == null)
				return null;

			var descriptor = extension.DeviceExtensionDescriptor;
			if (descriptor == null)
				return null;

			var devices = accessUnit.Devices;

			foreach (var guid in devices)
			{
				var boDevice = datastoreProxy?.EntityManager?.GetEntity<IBODevice>(guid);
				if (boDevice != null && boDevice.IsInput)
				{
					var inputDesc = descriptor.BuildDeviceFromXml(boDevice.XmlData, typeof(InputDescriptor)) as InputDescriptor;
					// A device whose XML does not build an InputDescriptor ends the whole search
					// with null rather than being skipped.
					if (inputDesc == null)
						return null;

					if (inputDesc.InterfaceID == oInputDesc.InterfaceID && inputDesc.InputID == oInputDesc.InputID)
					{
						return boDevice;
					}
				}
			}

			return null;
		}

		private static bool IsTheDeviceConfiguredAndHaveAccessPoints(ExtensionBase oExtension, InputDescriptor oInputDesc, out IBODevice boDevice)
		{
			boDevice = GetDevice(oExtension, oInputDesc);
			return boDevice != null && boDevice.AccessPoint.Any();
		}

		private static bool DoesTheDeviceHaveDoorConfiguredAndInputDoorMonitor(ExtensionBase oExtension, IBODevice boDevice, out IBOAccessPoint accessPoint)
		{
			// Only the first access point is examined. With no access points this is Guid.Empty,
			// which the entity lookup then receives.
			Guid accessPointGuid = boDevice.AccessPoint.FirstOrDefault();
			accessPoint = oExtension.DSProxy.EntityManager.GetEntity<IBOAccessPoint>(accessPointGuid);
			return accessPoint != null && accessPoint.Door != Guid.Empty && accessPoint.AccessPointType == AccessPointType.DoorMonitor;
		}

		/// <summary>
		/// Folds trouble events 1100–1118 onto 1000–1018, then maps them through a per-board table
		/// to the input's bit id. It returns -1 when nothing matches, so a Tamper event (1000) on
		/// an EdgeEvoT1 board gives 18.
		/// </summary>
		private static int GetInputBitIndex(BoardType eBoardType, uint nIOEventNumber)
		{
			// VertX IO Event, the bit 100 of the event number declares
			// the change in Alarm or trouble (1100 -> 1118) event
			if (nIOEventNumber >= 1100 && nIOEventNumber <= 1118)
			{
				// Example: 1103 becomes 1003, which maps to bit 12 on EdgeEvoT1.
				nIOEventNumber -= 100;
			}

			// Bit numbers on IO base boards
			switch (eBoardType)
			{
				case BoardType.EdgeEvoT1:   // All EdgeEvoT1 are IO Base Boards
				case BoardType.EdgeEvoT11:
				case BoardType.SynergisMercury:
				case BoardType.EdgeEvoOpenSupervised:
				case BoardType.AcrelInterfaceBoard:
					{
						switch (nIOEventNumber)
						{
							case 1000: return 18;   // Tamper
							case 1001: return 20;   // AC Failed
							case 1002: return 22;   // Battery Failed
							case 1003: return 12;   // Input 0
							case 1004: return 8;    // Input 1
							case 1005: return 14;   // Input 2
							case 1006: return 10;   // Input 3
							default: return -1;
						}
					}
				case BoardType.EdgeEvo300:   // 300 IO Base Board
					{
						switch (nIOEventNumber)
						{
							case 1000: return 8;    // Tamper
							case 1001: return 10;   // AC Failed
							case 1002: return 12;   // Battery Failed
							case 1003: return 0;    // Input 0
							case 1004: return 2;    // Input 1
							default: return -1;
						}
					}
				case BoardType.EdgeEvo300T11: // Extension Board
					{
						// The extension board maps each event in the range linearly, two bits
						// apart.
						if (nIOEventNumber >= 1000 && nIOEventNumber <= 1018)
						{
							// Example: 1005 gives 10 + 5*2 = 20, and 1118 folds to 1018, which
							// gives 10 + 18*2 = 46.
							return 10 + ((int)(nIOEventNumber - 1000) * 2);
						}
						return -1;
					}
				case BoardType.EdgeEvo300T13:    // Default Board
					{
						switch (nIOEventNumber)
						{
							case 1000: return 10;   // Tamper
							case 1001: return 12;   // AC Failed
							case 1002: return 14;   // Battery Failed
							case 1003: return 0;    // Input 0
							case 1004: return 4;    // Input 1
							default: return -1;
						}
					}
				default:
					{
						return -1;
					}
			}
		}

		/// <summary>
		/// True for 1001 and for its trouble form 1101.
		/// </summary>
		private static bool IsACFailEvent(uint nIOEventNumber)
		{
			// VertX IO Event, the bit 100 of the event number declares
			// the change in Alarm or trouble (1100 -> 1118) event
			if (nIOEventNumber >= 1100 && nIOEventNumber <= 1118)
			{
				nIOEventNumber -= 100;
			}

			return (nIOEventNumber == 1001);
		}

		/// <summary>
		/// True for 1002 and for its trouble form 1102.
		/// </summary>
		private static bool IsBatFailEvent(uint nIOEventNumber)
		{
			// VertX IO Event, the bit 100 of the event number declares
			// the change in Alarm or trouble (1100 -> 1118) event
			if (nIOEventNumber >= 1100 && nIOEventNumber <= 1118)
			{
				nIOEventNumber -= 100;
			}

			return (nIOEventNumber == 1002);
		}

		private static bool ShouldDoorForceBeIgnored(BoardType eBoardType, int nInputID, IEnumerable<string> configuredRexUsedByDoor, uint interfaceID, uint nIOEventNumber)
		{
			// Event 1019 checks slot 1 and any other number checks slot 2. The prefix includes the
			// slot, so "3|1" does not match a key for interface 31.
			var toLookFor = $"{interfaceID}|{(nIOEventNumber == 1019u ? 1.ToString() : 2.ToString())}";
			return configuredRexUsedByDoor.Any(rex => rex.StartsWith(toLookFor));
		}

		/// <summary>
		/// Unlike the input and tamper tests, no 11xx folding happens here. EdgeEvoT1 and
		/// EdgeEvoT11 use 1021 for input 12 and 1022 for input 14, Mercury and OpenSupervised use
		/// only 1021 for input 12, and every other board returns false.
		/// </summary>
		private static bool IsDoorOpenTooLongEvent(BoardType eBoardType, int nInputID, uint nIOEventNumber)
		{
			switch (eBoardType)
			{
				case BoardType.EdgeEvoT1:   // All EdgeEvoT1 are IO Base boards
					{
						if (nInputID == 12)
						{
							return nIOEventNumber == 1021u;
						}
						else if (nInputID == 14)
						{
							return nIOEventNumber == 1022u;
						}

						break;
					}
				case BoardType.EdgeEvoT11:   // All EdgeEvoT11 are IO Base boards
					{
						if (nInputID == 12)
						{
							return nIOEventNumber == 1021u;
						}
						else if (nInputID == 14)
						{
							return nIOEventNumber == 1022u;
						}

						break;
					}
				case BoardType.SynergisMercury: // All SynergisMercury are IO Base boards
					{
						if (nInputID == 12)
						{
							return nIOEventNumber == 1021u;
						}

						break;
					}
				case BoardType.EdgeEvoOpenSupervised: // All EdgeEvoOpenSupervised are IO Base boards
					{
						if (nInputID == 12)
						{
							return nIOEventNumber == 1021u;
						}
						break;
					}
				default:
					{
						return false;
					}
			}

			return false;
		}

		/// <summary>
		/// EdgeEvoT1 and EdgeEvoT11 use 1019 for input 12 and 1020 for input 14, and Mercury uses
		/// 1019 for input 12 only. Every other board, including OpenSupervised, falls through to
		/// false.
		/// </summary>
		private static bool IsDoorForcedEvent(BoardType eBoardType, int nInputID, uint nIOEventNumber)
		{
			switch (eBoardType)
			{
				case BoardType.EdgeEvoT1:   // All EdgeEvoT1 are IO Base boards
					{
						if (nInputID == 12)
						{
							return nIOEventNumber == 1019u;
						}
						else if (nInputID == 14)
						{
							return nIOEventNumber == 1020u;
						}

						break;
					}
				case BoardType.EdgeEvoT11: // All EdgeEvoT11 are IO Base boards
					{
						if (nInputID == 12)
						{
							return nIOEventNumber == 1019u;
						}
						else if (nInputID == 14)
						{
							return nIOEventNumber == 1020u;
						}

						break;
					}
				case BoardType.SynergisMercury: // All SynergisMercury are IO Base boards
					{
						if (nInputID == 12)
						{
							return nIOEventNumber == 1019u;
						}

						break;
					}
			}

			return false;
		}

		/// <summary>
		/// True for 1000 and for its trouble form 1100.
		/// </summary>
		private static bool IsTamperEvent(uint nIOEventNumber)
		{
			// VertX IO Event, the bit 100 of the event number declares
			// the change in Alarm or trouble (1100 -> 1118) event
			if (nIOEventNumber >= 1100 && nIOEventNumber <= 1118)
			{
				nIOEventNumber -= 100;
			}

			return nIOEventNumber == 1000;
		}
	}
}
