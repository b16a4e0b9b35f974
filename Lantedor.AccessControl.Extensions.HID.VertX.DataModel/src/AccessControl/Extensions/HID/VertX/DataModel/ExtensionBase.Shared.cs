// What the VertX drivers do alike once connected: EEPROM settings through the descriptor and the
// EEPROM manager, the unit's tamper, AC and battery alarms, input states, log dumps and file backups.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Eeprom;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.AccessControl.Extensions.HID.VertX.TamperStateMachine;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using PlatformInputState = Lantedor.Synergis.Common.Enumerations.InputState;
using VertXInputState = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses.InputState;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel
{
    public abstract partial class ExtensionBase
    {
        /// <summary>The unit's EEPROM manager, made by the driver once the unit's interfaces are known.</summary>
        protected EepromManager m_oEEPROM;

        /// <summary>The interface boards of the unit, as the driver's discovery found them.</summary>
        protected List<InterfaceBoard> m_lstInterfaces = new List<InterfaceBoard>();

        private readonly ConcurrentDictionary<int, TamperStateMachine.TamperStateMachine> m_tamperStates =
            new ConcurrentDictionary<int, TamperStateMachine.TamperStateMachine>();

        /// <summary>The kind of board at an interface address; the controller's own kind for an address no board holds.</summary>
        public BoardType GetBoardTypeFromAddress(byte interfaceId) =>
            m_lstInterfaces.FirstOrDefault(board => board.InterfaceID == interfaceId)?.BoardType
            ?? ConfigManager?.ControllerType ?? BoardType.Unknown;

        /// <summary>Sets an EEPROM value in the unit's descriptor; CommitEEEPROM writes what changed to the unit.</summary>
        public void SetEEPROM(int interfaceId, ushort address, int value) =>
            CurrentDescriptor.SetEEPROMSetting(GetBoardTypeFromAddress((byte)interfaceId), interfaceId, address, (ushort)value);

        /// <summary>Writes to the unit the EEPROM values that differ from what it holds.</summary>
        public void CommitEEEPROM() => m_oEEPROM?.CommitEEPROM();

        /// <summary>Passes a tamper report of an interface through its debouncing state machine; true when it is to be raised.</summary>
        public bool ProcessTamperChange(int interfaceId, VertXInputState state, DateTime timestamp, out VertXInputState tamperState) =>
            m_tamperStates.GetOrAdd(interfaceId, _ => new TamperStateMachine.TamperStateMachine())
                .ProcessTamperChange(state, out tamperState);

        public void ProcessACFail(DateTime timestampUtc, PlatformInputState state) =>
            EventTarget.Enqueue(new ExtensionEvent.InterfaceAcFailStatusUpdated
            {
                TimestampUtc = timestampUtc,
                InterfaceUniqueId = CurrentDescriptor.UniqueID,
                State = state == PlatformInputState.Alarm,
            });

        public void ProcessBatteryFail(DateTime timestampUtc, PlatformInputState state) =>
            EventTarget.Enqueue(new ExtensionEvent.InterfaceBatteryFailStatusUpdated
            {
                TimestampUtc = timestampUtc,
                InterfaceUniqueId = CurrentDescriptor.UniqueID,
                State = state == PlatformInputState.Alarm,
            });

        /// <summary>Asks the unit for the input status of the descriptor's interface and hands it to that interface's inputs.</summary>
        public void GetInputState(InputDescriptor descriptor)
        {
            InputStatusResponse response = VertXWrapper.QueryInputStatus(descriptor.InterfaceID);
            if (response == null)
            {
                return;
            }

            foreach (VertXInputExtension input in InputExtensions.Where(i => (i.Descriptor as InputDescriptor)?.InterfaceID == descriptor.InterfaceID))
            {
                input.ProcessInputStatus(response, DateTime.UtcNow);
            }
        }

        public Task GetInputStateAsync(InputDescriptor descriptor) => Task.Run(() => GetInputState(descriptor));

        /// <summary>Refreshes the state of every input, one query per interface.</summary>
        public void QueryAllInterfaceStatus()
        {
            foreach (InputDescriptor descriptor in InputExtensions.Select(i => i.Descriptor).OfType<InputDescriptor>()
                         .GroupBy(d => d.InterfaceID).Select(g => g.First()).ToList())
            {
                GetInputState(descriptor);
            }
        }

        /// <summary>Whether one of the unlock schedules of the reader's door covers this moment (and none of its exceptions).</summary>
        public bool DoorIsUnlockedBySchedule(ReaderExtension reader)
        {
            IBODoor door = DoorHelper.GetAssociatedDoor(this, reader.Descriptor);
            if (door == null)
            {
                return false;
            }

            bool Covers(Guid schedule) => Proxy.EntityManager.GetEntity<IBOSchedule>(schedule)?.IsTimeCover(DateTime.Now) == true;
            return door.UnlockingCoverages.Any(Covers) && !(door.UnlockingExceptionsCoverages ?? new List<Guid>()).Any(Covers);
        }

        /// <summary>Copies the unit's system log into its folder, over the last copy or beside it with a time stamp.</summary>
        public void DumpLogs(DumpLogsStoreMethod storeMethod)
        {
            string log = ConfigManager.GetFileBypassingCache("/var/log/", "messages");
            if (log == null)
            {
                Logger.TraceInformation("Error: the unit's log could not be fetched");
                return;
            }

            string folder = Path.Combine(ConfigManager.TempFolder, "Logs");
            Directory.CreateDirectory(folder);
            string name = storeMethod == DumpLogsStoreMethod.AddTimestampToFile ? $"messages_{DateTime.Now:yyyyMMdd_HHmmss}" : "messages";
            File.Copy(log, Path.Combine(folder, name), true);
        }

        /// <summary>Keeps a time-stamped copy of the unit's cached files before a synchronisation rewrites them.</summary>
        public void BackupVertXFiles()
        {
            string source = ConfigManager.FileCache?.LocalFilePath;
            if (source == null || !Directory.Exists(source))
            {
                return;
            }

            string target = Path.Combine(ConfigManager.TempFolder, "Backup", DateTime.Now.ToString("yyyyMMdd_HHmmss"));
            foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(target, file.Substring(source.Length).TrimStart(Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy, true);
            }
        }
    }
}
