// The access manager role's part for one VertX unit, as this example host plays it: it finds the plug-in by scanning
// the plug-in folder and loads it (its services registered in the host container), discovers units as the role does,
// makes the unit's descriptor and connection info from the unit's configuration, asks the plug-in for the extension
// type of that connection (the legacy or the secure driver, loaded by file name), creates it through the container and
// connects it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.VertXInfo;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.ServiceModel;
using Lantedor.ServiceModel.Publishing.Core;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo;
using SMCUnitExample.Host;

namespace VertXUnitExample.Host
{
    public sealed class ExtensionHost : RoleHost
    {
        public ExtensionHost(UnitConfiguration unit) : base(FromPluginFolder((byte)ExtensionType.VertX))
        {
            // The role's process reaches the services it hosts (the plug-in's encryption service among them) through its portal.
            GlobalServiceHost.ServicePortal = GlobalServiceHost.ServicePortal ?? new ProcessServicePortal();
            Datastore.Add(new HostCardholderGroupEntity(Lantedor.Synergis.Common.Guids.AllCardholders, "All cardholders"));
            Datastore.Add(new HostScheduleEntity());
            Datastore.Add(new HostSystemConfigurationEntity());
            Descriptor = (Descriptor)Activator.CreateInstance(Plugin.ExtensionDescriptorType);
            Descriptor.StaticIPAddress = unit.Address;
            Descriptor.Username = unit.Username ?? Descriptor.Username;
            Descriptor.Password = unit.Password ?? Descriptor.Password;
            // The descriptor's web administrator password starts as the platform's cipher of an empty text: it is set here.
            Descriptor.WebAdminPassword = unit.WebAdminPassword;
            Descriptor.SharedSeed = unit.SharedSeed;
            Descriptor.SecureMode = unit.Secure;
            // The unit's settings as the role keeps them: its AC and battery failures are monitored.
            Descriptor.MonitorACFailed = Descriptor.MonitorBatFailed = true;
            ConnectionInfo = new VertXExtensionConnectionInfo(new IPEndPoint(unit.Address, Descriptor.ControlPort), Descriptor.Username, Descriptor.Password,
                unit.SharedSeed, string.Empty, unit.Secure);

            m_card = unit.Card;
            Extension = (ExtensionBase)CreateExtension(Plugin.GetTypeExtension(ConnectionInfo), Descriptor, "eventTarget", "VertXUnitExample");
        }

        private readonly string m_card;

        public Descriptor Descriptor { get; }
        public VertXExtensionConnectionInfo ConnectionInfo { get; }
        public ExtensionBase Extension { get; }

        /// <summary>023 loads the drivers by bare file name, from the current directory (already while the plug-in is scanned): the plug-in folder.</summary>
        private static byte FromPluginFolder(byte extensionType)
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            return extensionType;
        }

        /// <summary>Discovers the units that answer the plug-in's discovery within the given time, as the role does.</summary>
        public IReadOnlyList<IDeviceExtensionDescriptor> Discover(TimeSpan wait)
        {
            var found = new List<IDeviceExtensionDescriptor>();
            var discovery = (IDeviceDiscovery)Activator.CreateInstance(Plugin.TypeDiscovery);
            discovery.DiscoveryPort = VertXDiscovery.VERTX_DISCOVERYPORT;
            discovery.OnUnitFound += d =>
            {
                lock (found) found.Add(d);
                // The role enrols a discovered unit with the board type its discovery gives.
                if (((Descriptor)d).DiscoveredIPAddress == Descriptor.StaticIPAddress.ToString())
                    Descriptor.BoardType = ((Descriptor)d).BoardType;
            };
            discovery.Init(IPAddress.Any, null);
            discovery.TriggerDiscovery();
            Thread.Sleep(wait);
            discovery.Dispose();
            lock (found)
                return found.ToArray();
        }

        /// <summary>Connects the extension to the unit of its connection info, as an enrolment by the user.</summary>
        public Task<ExtensionConnectionResult> ConnectAsync(CancellationToken cancellationToken)
            => Extension.ConnectAsync(RoleGuid, IPAddress.Any, Progress, cancellationToken,
                new ExtensionConnectionParameters { Info = ConnectionInfo }, true, false, false);

        /// <summary>Starts the unit's events as the role does once the unit is connected: its offline logs first, then the live events.</summary>
        public Task<OfflineLogsDownloadResult> StartEventsAsync()
        {
            Extension.StartProcessingEvents();
            return Extension.ProcessOfflineLogs(CancellationToken.None);
        }

        /// <summary>Runs an offline synchronisation of the unit, as the role does when the extension asks for one.</summary>
        public Task<SuccessfulOfflineSynchronizationResult> SynchronizeAsync(HostUnitEntity unit, OfflineSynchronizationOperationType type, CancellationToken cancellationToken)
            => Extension.OfflineSynchronizationAsync(Guid.NewGuid(), Datastore,
                new OfflineSynchronizationInfo(new OfflineSynchronizationInfoCollection { new SynchronizationRequest(type) }, unit.EntityGuid),
                keepAlive => { }, cancellationToken);

        /// <summary>Installs a firmware package on the connected unit, as the role does on the user's request.</summary>
        public FirmwareUpgradeResult InstallFirmware(string packageFile)
        {
            using (var package = System.IO.File.OpenRead(packageFile))
                return Extension.StartFirmwareUpgrade(package, false);
        }

        /// <summary>
        /// Runs a command of the role's web console on the plug-in's debug methods (023's DebugMethodController): the
        /// method the [DebugMethod] of that display name marks, with the given text arguments turned into its parameters.
        /// Returns the console's reply: what the method wrote to its context's output.
        /// </summary>
        public static string RunDebugCommand(string name, params string[] arguments)
        {
            var method = typeof(DebugMethodController).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Single(m => m.GetCustomAttribute<DebugMethodAttribute>()?.DisplayName == name);
            method.Invoke(null, method.GetParameters().Select((p, i) => Convert.ChangeType(arguments[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            return DebugMethodContext.TakeOutput();
        }

        /// <summary>Enrols the connected unit in the host's directory (named after its MAC address) and tells the extension which it is.</summary>
        public HostUnitEntity EnrolUnit()
        {
            Unit = new HostUnitEntity(Descriptor.PhysicalAddress, Plugin.ExtensionType, Descriptor.Username, Descriptor.StaticIPAddress);
            Datastore.Add(Unit);
            if (m_card != null)
                AddDoorGrantingCard(m_card);
            Extension.IsExistingUnit(Unit.EntityGuid);
            return Unit;
        }

        /// <summary>
        /// The unit's door as the role holds it once the user has set it up: the controller's first reader (the first the
        /// driver found, else interface 0, position 0) reads for the door's entrance, and one access rule grants that door at all times to a cardholder
        /// whose credential is the card ("bit length:raw bits in hex").
        /// </summary>
        private void AddDoorGrantingCard(string card)
        {
            var bits = card.Split(':');
            var reader = Extension.CurrentDescriptor.Readers?.OfType<ReaderDescriptor>().FirstOrDefault()
                ?? new ReaderDescriptor(Descriptor.PhysicalAddress, 0, 0, Extension.ConfigManager.ControllerType);
            var device = new HostDeviceEntity("Door reader", reader.UniqueID, reader.XmlData, Unit.EntityGuid);
            var entrance = new HostAccessPointEntity("Door entrance", device.EntityGuid);
            var door = new HostDoorEntity("Door", Unit.EntityGuid, device, entrance, new HostAccessPointEntity("Door exit", Guid.Empty));
            var rule = new HostAccessRuleEntity("Door access");
            var cardholder = new HostCardholderEntity("Card", "Holder");
            var credential = new HostCredentialEntity("Card " + bits[1], cardholder.EntityGuid,
                string.Format("<Wiegand BitLength=\"{0}\">{1}</Wiegand>", bits[0], bits[1]), 1);
            Unit.DeviceList.Add(device.EntityGuid);
            Unit.Doors.Add(door.EntityGuid);
            device.AccessPoint.Add(entrance.EntityGuid);
            entrance.Rules.Add(rule);
            rule.AccessPoints.Add(entrance.EntityGuid);
            rule.Members.Add(cardholder.EntityGuid);
            cardholder.AccessPointRules.Add(rule.EntityGuid);
            cardholder.AddCredential(credential.EntityGuid);
            foreach (var entity in new HostEntity[] { device, entrance, door, rule, cardholder, credential })
                Datastore.Add(entity);
        }

        /// <summary>The enrolled unit's entity.</summary>
        public HostUnitEntity Unit { get; private set; }

        /// <summary>
        /// Changes one EEPROM setting of the enrolled unit and saves its settings as the role does when the user changes them:
        /// the unit's entity takes the descriptor's XML and the extension applies it (it writes the EEPROM values that differ
        /// from the unit's to the unit, away from the caller).
        /// </summary>
        public Task<bool> ApplyEepromSettingAsync(int interfaceId, ushort address, ushort value)
        {
            var settings = (Descriptor)Extension.CurrentDescriptor.Clone();
            // The unit's own controller board is interface 0 of the EEPROM settings (as EepromManager records its defaults).
            var board = interfaceId == 0 ? Extension.ConfigManager.ControllerType : Extension.GetBoardTypeFromAddress((byte)interfaceId);
            settings.SetEEPROMSetting(board, interfaceId, address, value);
            Unit.SpecificExtensionXml = settings.XmlData;
            return Extension.ApplySettingsAsync(ConnectionInfo, settings.XmlData, CancellationToken.None);
        }

        /// <summary>A word of an interface's EEPROM read from the unit by the driver, once it holds the expected value or the wait is over.</summary>
        public ushort ReadEepromWord(int interfaceId, ushort address, ushort expected, TimeSpan wait)
        {
            for (var end = DateTime.UtcNow + wait; ; Thread.Sleep(100))
            {
                // The unit answers the word's two bytes in memory order, low byte first.
                var bytes = ushort.Parse(Extension.VertXWrapper.QueryInterfaceMemory(interfaceId, MemoryType.EEPROM, address, 2), NumberStyles.HexNumber);
                var word = (ushort)((bytes << 8) | (bytes >> 8));
                if (word == expected || DateTime.UtcNow > end)
                    return word;
            }
        }

        public override void Dispose()
        {
            Extension.Dispose();
            base.Dispose();
        }
    }
}
