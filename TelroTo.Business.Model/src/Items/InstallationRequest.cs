using System;

namespace TelroTo.Business.Model.Items
{
    /// <summary>
    /// A request to install the items of a gpack, as persisted in Installation.xml, and, once done,
    /// one entry of the installation results.
    /// </summary>
    public class InstallationRequest
    {
        public bool AutoUpdate { get; set; }

        public bool IsDownloadOnly { get; set; }

        public GpackItems Items { get; set; }

        public int SerializationVersion { get; set; }

        public DateTime Timestamp { get; set; }

        public string UpdateToolVersion { get; set; }

        /// <summary>
        /// The installation logs sent with the result; they are not stored in the request file.
        /// </summary>
        public string InstallationLogs { get; set; }
    }
}
