using System;
using TelroTo.Common;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// License and server-role data for Server Admin. CollectionPolicy is nullable here, so "not
    /// reported" is distinct from any policy value.
    /// </summary>
    public class ServerAdmin
    {
        /// <summary>
        /// Gets or sets the validation key
        /// </summary>
        public string ValidationKey { get; set; }

        /// <summary>
        /// Gets or sets license token
        /// </summary>
        public string License { get; set; }

        /// <summary>
        /// Indicates if this server is the main server of the backup group.
        /// </summary>
        public bool IsMainServer { get; set; }

        /// <summary>
        /// Gets or sets the installed version of Server Admin.
        /// </summary>
        public Version InstalledVersion { get; set; }

        /// <summary>
        /// Gets or sets the collection policy set by server.
        /// </summary>
        public CollectionPolicy? CollectionPolicy { get; set; }

    }
}
