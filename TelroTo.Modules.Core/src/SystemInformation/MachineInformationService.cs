/*
 * GetMachineInformation gathers identity, operating system and appliance values, branching once on
 * IsWindows. GetMachineHardwareInformation lists each hardware kind through one reader per kind,
 * and each reader branches on the same flag. Nearly every read goes through Safe, so an unreadable
 * value becomes null, false or an empty list while the rest of the report still fills in. The
 * Linux readers take files under /sys, /proc and /etc through ReadFirstLine and KeyValueFile. The
 * Windows readers take WMI classes through QueryWmiObjects and registry keys through
 * ReadRegistryValues.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Microsoft.Win32;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Modules.Core.HostsFile;
using TelroTo.Modules.Core.Models;
using TelroTo.Modules.Core.Models.Hardware;
using TelroTo.Modules.Core.PropertyGridValues;
using TelroTo.Modules.Core.Providers;
using TelroTo.Modules.Core.Services;

namespace TelroTo.Modules.Core.SystemInformation
{
    /// <summary>
    /// Reads this machine: on Windows from the registry and WMI, elsewhere (Mono) from /etc, /proc and /sys.
    /// The machine SID is the account domain SID on Windows and the machine id elsewhere. The appliance
    /// values (part and serial numbers, revision, test unit) are those the publisher's appliance image
    /// writes under its registry key; a machine without them has none. Identifiers are hashed with the
    /// data obfuscator. HasInternet tells whether the online report service accepts a connection.
    /// </summary>
    public class MachineInformationService : IMachineInformationService
    {
        /// <summary>
        /// Read by ReadRegistryValues on every platform inside Safe, so when it cannot be read the
        /// appliance values stay null and IsTestUnit stays false.
        /// </summary>
        public const string ApplianceKeyPath = @"SOFTWARE\Lantedor\Appliance";

        /// <summary>
        /// Windows uses a backslash as directory separator while Linux under Mono uses a slash; the
        /// value is fixed for the process.
        /// </summary>
        private static readonly bool IsWindows = Path.DirectorySeparatorChar == '\\';

        private readonly ILoggerHelper _logger;
        private readonly IDataObfuscator _dataObfuscator;
        private readonly IApplicationService _applicationService;
        private readonly ICoreSettingsProvider _settings;
        /// <summary>
        /// Consulted first by CanReach, so a hosts file entry wins over DNS.
        /// </summary>
        private readonly HostsFileReader _hostsFile = new HostsFileReader();

        public MachineInformationService(ILogHelperFactory logHelperFactory, IDataObfuscator dataObfuscator,
            IApplicationService applicationService, ICoreSettingsProvider settings)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(MachineInformationService));
            _dataObfuscator = dataObfuscator;
            _applicationService = applicationService;
            _settings = settings;
        }

        public MachineInformation GetMachineInformation()
        {
            var machineName = Environment.MachineName;
            // Null when it cannot be read, which also leaves its hash null instead of hashing
            // nothing.
            var sid = Safe(ReadMachineSid);
            // The version values come from Environment.OSVersion, so 6.2.9200.0 gives build "9200"
            // and version "6.2.9200.0". MacAddresses keeps only physical adapters, joined with
            // ';'. GusType is cast to a nullable so a failed read gives null rather than the
            // enum's default, and HasInternet is false when the check throws.
            var information = new MachineInformation
            {
                MachineName = machineName,
                MachineNameHash = _dataObfuscator.ObfuscateString(machineName),
                WindowsSID = sid,
                WindowsSIDHash = sid == null ? null : _dataObfuscator.ObfuscateString(sid),
                OperatingSystemBitness = Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit",
                OperatingSystemBuild = Environment.OSVersion.Version.Build.ToString(CultureInfo.InvariantCulture),
                OperatingSystemVersion = Environment.OSVersion.Version.ToString(),
                MacAddresses = string.Join(";", GetNetworkAdapters().Where(a => a.IsPhysicalAdapter).Select(a => a.MacAddress)),
                GusType = Safe(() => (TelroTo.Common.GusType?)_applicationService.GetGusType()),
                HasInternet = Safe(() => CanReach(_settings.SystemReportServiceAddress))
            };

            if (IsWindows)
            {
                // A missing key yields an empty dictionary, and Get turns absent or blank values
                // into null.
                var currentVersion = Safe(() => ReadRegistryValues(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion")) ?? new Dictionary<string, string>();
                information.OperatingSystemName = Get(currentVersion, "ProductName");
                information.OperatingSystemInstallationType = Get(currentVersion, "InstallationType");
                information.OperatingSystemEditionId = Get(currentVersion, "EditionID");
                // The first instance's value is taken, or null when WMI returns none.
                information.HardwareModel = Safe(() => QueryWmi("Win32_ComputerSystem", "Model").FirstOrDefault());
                information.HardwareSerialNumber = Safe(() => QueryWmi("Win32_BIOS", "SerialNumber").FirstOrDefault());
            }
            else
            {
                var osRelease = KeyValueFile.Read("/etc/os-release", '=');
                // PRETTY_NAME is preferred; NAME is used when it is absent or blank.
                information.OperatingSystemName = Get(osRelease, "PRETTY_NAME") ?? Get(osRelease, "NAME");
                information.OperatingSystemInstallationType = Get(osRelease, "VARIANT");
                information.OperatingSystemEditionId = Get(osRelease, "ID");
                // ReadFirstLine gives null when the DMI file does not exist.
                information.HardwareModel = Safe(() => ReadFirstLine("/sys/class/dmi/id/product_name"));
                information.HardwareSerialNumber = Safe(() => ReadFirstLine("/sys/class/dmi/id/product_serial"));
            }

            var appliance = Safe(() => ReadRegistryValues(ApplianceKeyPath)) ?? new Dictionary<string, string>();
            information.SoftwareRevision = Get(appliance, "SoftwareRevision");
            information.LantedorPartNumber = Get(appliance, "PartNumber");
            information.LantedorSerialNumber = Get(appliance, "SerialNumber");
            information.ProductNumber = Get(appliance, "ProductNumber");
            // Only "1" or "true" in any case count, so "True" gives true while "yes" or a missing
            // value gives false.
            information.IsTestUnit = string.Equals(Get(appliance, "IsTestUnit"), "1") || string.Equals(Get(appliance, "IsTestUnit"), "true", StringComparison.OrdinalIgnoreCase);
            return information;
        }

        public MachineHardwareInformation GetMachineHardwareInformation()
        {
            // Each kind is read on its own, so one failing reader leaves only its list empty,
            // never null.
            return new MachineHardwareInformation
            {
                DiskDrives = Safe(GetDiskDrives) ?? new List<DiskDrive>(),
                Processors = Safe(GetProcessors) ?? new List<Processor>(),
                PhysicalMemories = Safe(GetPhysicalMemories) ?? new List<PhysicalMemory>(),
                NetworkAdapters = Safe(GetNetworkAdapters) ?? new List<NetworkAdapter>(),
                VideoControllers = Safe(GetVideoControllers) ?? new List<VideoController>()
            };
        }

        private static IList<DiskDrive> GetDiskDrives()
        {
            if (IsWindows)
            {
                // A missing Size converts to 0.
                return QueryWmiObjects("Win32_DiskDrive").Select(d => new DiskDrive
                {
                    Model = d["Model"]?.ToString(),
                    InterfaceType = d["InterfaceType"]?.ToString(),
                    Size = Convert.ToInt64(d["Size"] ?? 0L)
                }).ToList();
            }

            // Block devices backed by a device (not loop, ram or device-mapper volumes); sizes are in 512-byte sectors.
            return Directory.GetDirectories("/sys/block")
                .Where(d => Directory.Exists(Path.Combine(d, "device")))
                .Select(d => new DiskDrive
                {
                    Model = ReadFirstLine(Path.Combine(d, "device", "model")),
                    InterfaceType = Path.GetFileName(d).StartsWith("nvme") ? "NVMe" : Path.GetFileName(d).StartsWith("vd") ? "VirtIO" : "SCSI",
                    Size = long.TryParse(ReadFirstLine(Path.Combine(d, "size")), out var sectors) ? sectors * 512 : 0
                }).ToList();
        }

        private static IList<Processor> GetProcessors()
        {
            if (IsWindows)
            {
                // Speed is MaxClockSpeed in megahertz, the same unit as the cpu MHz value used on
                // Linux.
                return QueryWmiObjects("Win32_Processor").Select(p => new Processor
                {
                    Name = p["Name"]?.ToString(),
                    Manufacturer = p["Manufacturer"]?.ToString(),
                    Speed = Convert.ToInt32(p["MaxClockSpeed"] ?? 0),
                    NumberOfCores = Convert.ToInt32(p["NumberOfCores"] ?? 0),
                    NumberOfLogicalProcessors = Convert.ToInt32(p["NumberOfLogicalProcessors"] ?? 0)
                }).ToList();
            }

            // One record per logical processor; they group into packages by physical id.
            return KeyValueFile.ReadRecords("/proc/cpuinfo", ':')
                .GroupBy(r => Get(r, "physical id") ?? "0")
                .Select(package =>
                {
                    // The package's first record supplies name, vendor and speed, and the speed is
                    // truncated, so "2399.998" gives 2399. Eight records with physical id 0 and
                    // "cpu cores" 4 make one Processor with 4 cores and 8 logical processors.
                    // Without "cpu cores" the record count stands for the cores, and records
                    // without a physical id fall into package "0".
                    var first = package.First();
                    return new Processor
                    {
                        Name = Get(first, "model name") ?? Get(first, "Processor"),
                        Manufacturer = Get(first, "vendor_id"),
                        Speed = (int)(double.TryParse(Get(first, "cpu MHz"), NumberStyles.Float, CultureInfo.InvariantCulture, out var mhz) ? mhz : 0),
                        NumberOfCores = int.TryParse(Get(first, "cpu cores"), out var cores) ? cores : package.Count(),
                        NumberOfLogicalProcessors = package.Count()
                    };
                }).ToList();
        }

        private static IList<PhysicalMemory> GetPhysicalMemories()
        {
            if (IsWindows)
            {
                // Capacity is in bytes, one entry per memory module.
                return QueryWmiObjects("Win32_PhysicalMemory").Select(m => new PhysicalMemory
                {
                    Manufacturer = m["Manufacturer"]?.ToString(),
                    Size = Convert.ToInt64(m["Capacity"] ?? 0L)
                }).ToList();
            }

            var total = Get(KeyValueFile.Read("/proc/meminfo", ':'), "MemTotal");
            // Linux gives one entry for all memory: a MemTotal of "16318480 kB" yields 16318480
            // kilobytes, so a Size of 16710123520 bytes; an unparsable value gives 0.
            var kilobytes = long.TryParse(total?.Split(' ')[0], out var value) ? value : 0;
            return new List<PhysicalMemory> { new PhysicalMemory { Size = kilobytes * 1024 } };
        }

        private static IList<NetworkAdapter> GetNetworkAdapters()
        {
            // Loopback interfaces are left out on every platform.
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n =>
                {
                    var mac = n.GetPhysicalAddress().GetAddressBytes();
                    long speed;
                    // An exception from reading Speed counts as 0, and the Math.Max below turns a
                    // negative value into 0.
                    try { speed = n.Speed; } catch (Exception) { speed = 0; }
                    // The address bytes become uppercase hex pairs joined with '-', so bytes 10 to
                    // 15 give "0A-0B-0C-0D-0E-0F", and an interface without an address gives an
                    // empty string. Name prefers the description.
                    return new NetworkAdapter
                    {
                        Id = n.Id,
                        Name = string.IsNullOrEmpty(n.Description) ? n.Name : n.Description,
                        MacAddress = string.Join("-", mac.Select(b => b.ToString("X2"))),
                        CurrentSpeed = Math.Max(speed, 0),
                        // Physical: it has a hardware address and, outside Windows, a device behind it.
                        IsPhysicalAdapter = mac.Length == 6 && mac.Any(b => b != 0) && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                                            (IsWindows || Directory.Exists(Path.Combine("/sys/class/net", n.Name, "device")))
                    };
                }).ToList();
        }

        private static IList<VideoController> GetVideoControllers()
        {
            if (IsWindows)
            {
                return QueryWmiObjects("Win32_VideoController").Select(v => new VideoController
                {
                    Name = v["Name"]?.ToString(),
                    DriverVersion = v["DriverVersion"]?.ToString()
                }).ToList();
            }

            // PCI devices of the display class (0x03xxxx), named by their driver and vendor/device ids.
            const string pci = "/sys/bus/pci/devices";
            // Without a PCI bus directory the list is empty rather than an error.
            if (!Directory.Exists(pci))
            {
                return new List<VideoController>();
            }
            return Directory.GetDirectories(pci)
                .Where(d => (ReadFirstLine(Path.Combine(d, "class")) ?? string.Empty).StartsWith("0x03"))
                .Select(d =>
                {
                    // Name combines DRIVER and PCI_ID from uevent, so driver "drv" with id
                    // "1111:2222" gives "drv [1111:2222]"; without a driver the name reads
                    // "display [...]".
                    var uevent = KeyValueFile.Read(Path.Combine(d, "uevent"), '=');
                    return new VideoController
                    {
                        Name = string.Format("{0} [{1}]", Get(uevent, "DRIVER") ?? "display", Get(uevent, "PCI_ID")),
                        DriverVersion = ReadFirstLine(Path.Combine(d, "driver", "module", "version"))
                    };
                }).ToList();
        }

        private static string ReadMachineSid()
        {
            if (IsWindows)
            {
                // The account domain part of the process user's SID; null for a SID without one,
                // such as a well-known system SID.
                return System.Security.Principal.WindowsIdentity.GetCurrent().User?.AccountDomainSid?.Value;
            }
            // The machine id file, else the D-Bus copy; null when neither has a line.
            return ReadFirstLine("/etc/machine-id") ?? ReadFirstLine("/var/lib/dbus/machine-id");
        }

        private bool CanReach(Uri address)
        {
            // Hosts file addresses come first. Only without them is the host taken as an IP
            // literal or resolved through DNS, and a DNS failure reaches Safe in the caller as
            // false.
            var addresses = _hostsFile.GetAddresses(address.Host);
            if (addresses.Count == 0)
            {
                addresses = IPAddress.TryParse(address.Host, out var literal) ? new List<IPAddress> { literal } : Dns.GetHostAddresses(address.Host).ToList();
            }

            foreach (var ip in addresses)
            {
                // Each address is tried in turn with a five-second limit, and the first connection
                // returns true, so two silent addresses cost about ten seconds before false.
                using (var client = new TcpClient(ip.AddressFamily))
                {
                    try
                    {
                        if (client.ConnectAsync(ip, address.Port).Wait(TimeSpan.FromSeconds(5)) && client.Connected)
                        {
                            return true;
                        }
                    }
                    catch (AggregateException)
                    {
                    }
                }
            }
            return false;
        }

        private static IDictionary<string, string> ReadRegistryValues(string keyPath)
        {
            // Names ignore case; a missing key gives an empty dictionary, not null.
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (var key = Registry.LocalMachine.OpenSubKey(keyPath))
            {
                if (key != null)
                {
                    foreach (var name in key.GetValueNames())
                    {
                        values[name] = key.GetValue(name)?.ToString();
                    }
                }
            }
            return values;
        }

        private static IEnumerable<string> QueryWmi(string wmiClass, string property)
        {
            // One value per instance, in WMI order; null values are kept.
            return QueryWmiObjects(wmiClass).Select(o => o[property]?.ToString()).ToList();
        }

        private static IList<ManagementBaseObject> QueryWmiObjects(string wmiClass)
        {
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM " + wmiClass))
            {
                // ToList copies the results before the searcher is disposed at the end of the
                // using.
                return searcher.Get().Cast<ManagementBaseObject>().ToList();
            }
        }

        private static string ReadFirstLine(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            // The first line, trimmed; null for a missing file, an empty file or a blank first
            // line.
            var line = File.ReadLines(path).FirstOrDefault()?.Trim();
            return string.IsNullOrEmpty(line) ? null : line;
        }

        private static string Get(IDictionary<string, string> values, string name)
        {
            // Absent and blank values both give null, which lets the ?? fallbacks elsewhere apply,
            // such as PRETTY_NAME falling back to NAME.
            return values.TryGetValue(name, out var value) && !string.IsNullOrWhiteSpace(value) ? value : null;
        }

        private T Safe<T>(Func<T> read)
        {
            try
            {
                return read();
            }
            catch (Exception exception)
            {
                // One unreadable value (no permission, no WMI) leaves that value out, not the whole report.
                _logger.TraceWarning(exception, "Unable to read a machine value");
                // default(T) is null for the reference and nullable types read here, and false for
                // HasInternet.
                return default(T);
            }
        }
    }
}
