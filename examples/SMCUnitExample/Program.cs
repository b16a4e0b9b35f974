// Example host of the SMC driver (048): does the access manager role's part. It takes the plug-in descriptor, lets the
// plug-in register its services in the host container, asks the unit at the given address for its descriptor (serial),
// then logs on to it with the driver's communicator and reads its firmware, opens the live-event session and polls it
// once, and sets the unit's clock.
//   mono SMCUnitExample.exe <request base, e.g. http://127.0.0.1:18100> <user> <password>
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Unity;

namespace SMCUnitExample
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: SMCUnitExample <request base> <user> <password>");
                return 2;
            }
            try
            {
                RunAsync(args[0], args[1], args[2]).GetAwaiter().GetResult();
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Failed: " + ex.Message);
                return 1;
            }
        }

        private static async Task RunAsync(string requestBase, string user, string password)
        {
            IDeviceExtensionPluginDescriptor plugin = new SMCPluginDescriptor();
            Console.WriteLine("Plug-in of extension type {0}: extension {1}", plugin.ExtensionType, plugin.GetTypeExtension(null).Name);

            var container = new UnityContainer();
            plugin.HostlifetimeNotifications.OnHostLoad(container);
            Console.WriteLine("Host services registered: stores provider factory {0}", container.IsRegistered<IStoresProviderFactory>());

            var descriptor = (SMCDescriptor)Activator.CreateInstance(plugin.ExtensionDescriptorType);
            descriptor.RequestBase = requestBase;
            var connection = descriptor.GetConnectionInfo(new ConnectionInfoOutOfDescriptor { Username = user, Password = password, IPAddress = IPAddress.Loopback });
            var unit = (SMCDescriptor)await ((ICanAcquireDescriptorFromUnitConnectionInfo)descriptor).GetDescriptorAsync(connection);
            Console.WriteLine("Unit {0} at {1}", unit.SerialNumber, connection.UniqueID);

            var logger = GlobalLogManager.GetClassLogger(typeof(Program));
            using (var supervisor = new ErrorSupervisor(requestBase, null, new Disconnections(), logger))
            {
                var communicator = Communicator.Initialize(new CommunicationConfiguration(IPAddress.Any, requestBase, user, password, true, true, null, TimeSpan.Zero), supervisor);
                await communicator.LoginAsync();
                Console.WriteLine("Logged on");
                Console.WriteLine("Firmware {0}", await communicator.SendRequestAndGetResponseAsync(GetVersion.Create(), CancellationToken.None));

                var session = await communicator.SendRequestAndGetResponseAsync(PollStartSession.Create(true, false), CancellationToken.None);
                var events = await communicator.SendRequestAndGetResponseAsync(Poll.Create(session.LongPollUri, 1, logger, 0), CancellationToken.None);
                Console.WriteLine("Event session {0}: {1} live event(s)", session.LongPollUri, events.Count);
                foreach (var live in events)
                    Console.WriteLine("  {0}", live);

                await communicator.SendRequestAndWaitAsync(SetTime.Create(DateTime.UtcNow), CancellationToken.None);
                Console.WriteLine("Clock set");
                await communicator.DisposeAsync();
            }
        }

        private sealed class Disconnections : IDisconnector
        {
            public Task RaiseDisconnectedAsync(string details)
            {
                Console.WriteLine("Disconnected: " + details);
                return Task.FromResult(0);
            }
        }
    }
}
