// Example host of the SMC driver (048): does the access manager role's part for one unit. It finds the plug-in by
// scanning its folder, loads it (its services registered in the host container), makes the unit's descriptor from the
// unit's configuration file, creates the SMCExtension through the container and connects it to the unit, starts its
// events, then runs the offline synchronisation the extension asks for and prints what the extension reported.
//   mono SMCUnitExample.exe <unit configuration file>
// The file holds "key=value" lines: RequestBase (e.g. http://127.0.0.1:18100 or https://127.0.0.1:18443) and, optionally,
// Username and Password (the driver's default account without them) and PinnedCertificate (the unit's certificate,
// base64 of its raw data).
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Synergis.Common.Enumerations;
using SMCUnitExample.Host;

namespace SMCUnitExample
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: SMCUnitExample <unit configuration file>");
                return 2;
            }
            try
            {
                return RunAsync(UnitConfiguration.Load(args[0])).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Failed: " + ex.Message);
                return 1;
            }
        }

        private static async Task<int> RunAsync(UnitConfiguration unit)
        {
            using (var host = new ExtensionHost(unit))
            {
                Console.WriteLine("Plug-in of extension type {0}: extension {1} created", host.Plugin.ExtensionType, host.Extension.GetType().Name);
                var syncRequested = new TaskCompletionSource<OfflineSynchronizationOperationType>();
                host.Events.Received += e =>
                {
                    Console.WriteLine("  event {0}", e);
                    if (e is ExtensionEvent.OfflineSynchronizationRequested request)
                        syncRequested.TrySetResult(request.Type);
                };

                var result = await host.ConnectAsync(CancellationToken.None);
                foreach (var step in host.Progress.Steps)
                    Console.WriteLine("  enrolment: {0}", step);
                if (result is ExtensionConnectionResult.Error error)
                {
                    Console.WriteLine("Connection failed: {0}", error.Exception?.Message);
                    return 1;
                }
                var descriptor = host.Extension.DeviceExtensionDescriptor;
                Console.WriteLine("Connected to unit {0}, firmware {1}, at {2}", descriptor.SerialNumber, descriptor.FirmwareVersion, host.Extension.ConnectionInfo);
                Console.WriteLine("Pinned certificate: {0}", string.IsNullOrEmpty(((Lantedor.Sentinel.DeviceExtension.SMC.SMCDescriptor)descriptor).CertificateID) ? "none" : "yes");

                host.Extension.StartProcessingEvents();
                var type = await Task.WhenAny(syncRequested.Task, Task.Delay(TimeSpan.FromSeconds(10))) == syncRequested.Task ? syncRequested.Task.Result : OfflineSynchronizationOperationType.All;
                var unitEntity = host.EnrolUnit();
                var sync = await host.SynchronizeAsync(unitEntity, type, CancellationToken.None);
                Console.WriteLine("Offline synchronisation ({0}) done, expires {1:o}", type, sync.ExpirationUtc);
                return 0;
            }
        }
    }
}
