using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace TelroTo.Business.Model.Events
{
    /// <summary>
    /// Raised when an installation finishes; it records this machine's IPv4 address at creation.
    /// </summary>
    public class InstallationCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Both flags default to false, so a plain construction means a manual update with no
        /// restart needed.
        /// </summary>
        public InstallationCompletedEventArgs(bool isAutoUpdate = false, bool systemNeedsRestart = false)
        {
            IsAutoUpdate = isAutoUpdate;
            SystemNeedsRestart = systemNeedsRestart;
            // Resolves the local host name each time an instance is built. The first IPv4 address
            // wins, and the value is null when the host has none.
            IpAddress = Dns.GetHostEntry(Dns.GetHostName())
                .AddressList
                .FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork);
            // Starts unconfirmed; it must be set later, once the service is running again.
            CompletionConfirmed = false;
        }

        public bool IsAutoUpdate { get; set; }

        public bool SystemNeedsRestart { get; set; }

        public IPAddress IpAddress { get; set; }

        /// <summary>
        /// If the system has been restarted, this field determines if the update service was able to load after the restart
        /// and determine that the installation has completed, this is essential to monitor SCP devices as if the system reboots
        /// but the update service does not run after the restart, the system remains locked forever in an installing state
        /// </summary>
        public bool CompletionConfirmed { get; set; }
    }
}
