using System.Collections.Generic;
using TelroTo.Common;

namespace TelroTo.Business.Model.SignalR.Master
{
    /// <summary>
    /// The settings that the central updater pushes to its machines.
    /// </summary>
    public class MasterConfiguration
    {
        /// <summary>
        /// API version number.
        /// Useful if we want to change the 'format' later in time.
        /// </summary>
        public int ApiVersion { get; set; }

        /// <summary>
        /// System identifier of the GUS Master Client.
        /// </summary>
        public string SystemId { get; set; }

        /// <summary>
        /// Enable or disable collection of non-personal information.
        /// </summary>
        public CollectionPolicy CollectionPolicy { get; set; }

        /// <summary>
        /// Manually disable the automatic update of all the non-compatible products for lower GUS protocol.
        /// All compatible products will still be updated.
        /// </summary>
        public bool DisableAutoUpdate { get; set; }

        /// <summary>
        /// Disable the GUS Web Interface from the external network (WAN) and allow it only on local host (LAN).
        /// </summary>
        public bool DisableWebInterfaceExternally { get; set; }

        /// <summary>
        /// Download configuration.
        /// </summary>
        public DownloadConfiguration DownloadConfiguration { get; set; }

        /// <summary>
        /// Log configuration.
        /// </summary>
        public LogConfiguration LogConfiguration { get; set; }

        /// <summary>
        /// HTTP proxies.
        /// </summary>
        public List<Proxy> Proxies { get; set; }

        /// <summary>
        /// The password value hashed and translated into base 64.
        /// </summary>
        public string HashedPassword { get; set; }
    }
}
