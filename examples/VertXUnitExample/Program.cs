// Example host of the VertX plug-in (023 with its legacy driver 021): does the access manager role's part for one unit.
// It finds the plug-in by scanning its folder, discovers the units that answer, makes the unit's descriptor and
// connection info from the unit's configuration file, creates the extension the plug-in names for that connection
// through the container, connects it, starts its events, runs a web-console debug command (printing the console's reply)
// or installs a firmware package when asked, and prints the events the unit sends for some seconds (5 by default).
//   mono VertXUnitExample.exe <unit configuration file> [--seconds N] [--firmware <package file>]
//       [--eeprom <interface> <address (hex)> <value (hex)>] [--debug <command> <arguments>…]
// The file holds "key=value" lines: Address (the unit's), Username, Password, SharedSeed and Secure=yes (the secure driver).
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using VertXUnitExample.Host;

namespace VertXUnitExample
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: VertXUnitExample <unit configuration file> [--seconds N] [--firmware <package file>] [--eeprom <interface> <address (hex)> <value (hex)>] [--debug <command> <arguments>…]");
                return 2;
            }
            try
            {
                int seconds = 5;
                string firmware = null;
                string[] eeprom = null;
                string[] debugCommand = null;
                for (int i = 1; i + 1 < args.Length && debugCommand == null; i += 2)
                {
                    if (args[i] == "--seconds")
                        seconds = int.Parse(args[i + 1]);
                    else if (args[i] == "--firmware")
                        firmware = args[i + 1];
                    else if (args[i] == "--eeprom" && i + 3 < args.Length)
                    {
                        eeprom = args.Skip(i + 1).Take(3).ToArray();
                        i += 2;
                    }
                    else if (args[i] == "--debug")
                        debugCommand = args.Skip(i + 1).ToArray();
                }
                return RunAsync(UnitConfiguration.Load(args[0]), seconds, firmware, eeprom, debugCommand).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Failed: " + ex);
                return 1;
            }
        }

        private static async Task<int> RunAsync(UnitConfiguration unit, int seconds, string firmware, string[] eeprom, string[] debugCommand)
        {
            using (var host = new ExtensionHost(unit))
            {
                Console.WriteLine("Plug-in of extension type {0}: extension {1} created", host.Plugin.ExtensionType, host.Extension.GetType().FullName);
                foreach (var found in host.Discover(TimeSpan.FromSeconds(2)))
                    Console.WriteLine("Discovered unit {0} ({1}) at {2}, firmware {3}", ((Descriptor)found).Nickname, found.PhysicalAddress, ((Descriptor)found).DiscoveredIPAddress, found.FirmwareVersion);
                host.Events.Received += e => Console.WriteLine("  event {0}", e);
                var result = await host.ConnectAsync(CancellationToken.None);
                foreach (var step in host.Progress.Steps)
                    Console.WriteLine("  enrolment: {0}", step);
                if (result is ExtensionConnectionResult.Error error)
                {
                    Console.WriteLine("Connection failed: {0}", error.Exception?.Message);
                    return 1;
                }
                var descriptor = host.Extension.DeviceExtensionDescriptor;
                Console.WriteLine("Connected ({0}) to unit {1}, firmware {2}", result.GetType().Name, descriptor.PhysicalAddress, descriptor.FirmwareVersion);

                var unitEntity = host.EnrolUnit();
                var offlineLogs = await host.StartEventsAsync();
                Console.WriteLine("Offline logs: {0}", offlineLogs);
                var sync = await host.SynchronizeAsync(unitEntity, OfflineSynchronizationOperationType.All, CancellationToken.None);
                Console.WriteLine("Offline synchronisation (All) done, expires {0:o}", sync.ExpirationUtc);
                if (debugCommand != null)
                {
                    string reply = ExtensionHost.RunDebugCommand(debugCommand[0], debugCommand.Skip(1).ToArray());
                    Console.WriteLine("Web-console command {0} run: {1}", debugCommand[0], reply);
                }
                if (eeprom != null)
                {
                    // The user changes one EEPROM setting of the unit, given as the web console's WriteEEPROM takes it.
                    int interfaceId = int.Parse(eeprom[0], CultureInfo.InvariantCulture);
                    ushort address = ushort.Parse(eeprom[1], NumberStyles.HexNumber), value = ushort.Parse(eeprom[2], NumberStyles.HexNumber);
                    Console.WriteLine("Settings applied: {0}", await host.ApplyEepromSettingAsync(interfaceId, address, value));
                    Console.WriteLine("EEPROM of interface {0} at 0x{1:X4}, read back from the unit: 0x{2:X4}", interfaceId, address,
                        host.ReadEepromWord(interfaceId, address, value, TimeSpan.FromSeconds(5)));
                }
                if (firmware != null)
                {
                    var upgrade = host.InstallFirmware(firmware);
                    Console.WriteLine("Firmware upgrade: {0} ({1})", upgrade.Success ? "succeeded" : "failed", upgrade.ErrorMessage);
                    if (upgrade.Success)
                    {
                        // The unit restarts on its new firmware: the role connects it again, and the driver reads the version it runs.
                        result = await host.ConnectAsync(CancellationToken.None);
                        Console.WriteLine("Reconnected ({0}) to unit {1}, firmware {2}", result.GetType().Name, descriptor.PhysicalAddress, host.Extension.DeviceExtensionDescriptor.FirmwareVersion);
                    }
                }
                Console.WriteLine("Events of the unit for {0} s:", seconds);
                await Task.Delay(TimeSpan.FromSeconds(seconds));
                return 0;
            }
        }
    }
}
