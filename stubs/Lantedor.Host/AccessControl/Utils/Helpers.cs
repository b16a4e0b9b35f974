// Stand-in for the host platform's task helpers: a task given a time limit fails with a TimeoutException naming what was awaited.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.AccessControl.Utils
{
    public static class Helpers
    {
        /// <summary>The broadcast address of each IPv4 network this machine is on (limited broadcast when none).</summary>
        public static System.Collections.Generic.List<System.Net.IPAddress> GetAllBroadcasts()
        {
            var result = new System.Collections.Generic.List<System.Net.IPAddress>();
            foreach (var nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                // Linux reports its loopback interface's state as unknown: it is up as long as it has addresses.
                if (nic.OperationalStatus != System.Net.NetworkInformation.OperationalStatus.Up && nic.OperationalStatus != System.Net.NetworkInformation.OperationalStatus.Unknown)
                    continue;
                foreach (var unicast in nic.GetIPProperties().UnicastAddresses)
                {
                    if (unicast.Address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork || unicast.IPv4Mask == null)
                        continue;
                    var address = unicast.Address.GetAddressBytes();
                    var mask = unicast.IPv4Mask.GetAddressBytes();
                    var broadcast = new byte[4];
                    for (var i = 0; i < 4; i++)
                        broadcast[i] = (byte)(address[i] | ~mask[i]);
                    var ip = new System.Net.IPAddress(broadcast);
                    if (!result.Contains(ip))
                        result.Add(ip);
                }
            }
            if (result.Count == 0)
                result.Add(System.Net.IPAddress.Broadcast);
            return result;
        }

        public static async Task<T> WithTimeout<T>(Task<T> task, TimeSpan timeout, string what)
        {
            await WithTimeout((Task)task, timeout, CancellationToken.None, what).ConfigureAwait(false);
            return await task.ConfigureAwait(false);
        }

        public static Task WithTimeout(Task task, TimeSpan timeout, string what)
            => WithTimeout(task, timeout, CancellationToken.None, what);

        public static async Task WithTimeout(Task task, TimeSpan timeout, CancellationToken cancellationToken, string what)
        {
            using (var delayCancel = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                var delay = Task.Delay(timeout, delayCancel.Token);
                var first = await Task.WhenAny(task, delay).ConfigureAwait(false);
                if (first != task)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    throw new TimeoutException($"Timed out after {timeout} while waiting for {what}");
                }
                delayCancel.Cancel();
            }
            await task.ConfigureAwait(false);
        }
    }
}
