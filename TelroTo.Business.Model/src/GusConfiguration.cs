using System.Collections.Generic;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// A change of the service's configuration as the web interface or the main server sends it.
    /// A null value leaves that setting as it is.
    /// </summary>
    public class GusConfiguration
    {
        public bool? IsBackgroundCheckDisabled { get; set; }

        public bool? ForceDisableBackgroundCheck { get; set; }

        public bool? IsLocalMachineOnly { get; set; }

        public bool? IsScGusIntegrationDisabled { get; set; }

        public bool? UseMainAsProxy { get; set; }

        public DownloadSettings DownloadSettings { get; set; }

        public LogSettings LogSettings { get; set; }

        public List<PeerConfiguration> PeerConfiguration { get; set; }

        public PasswordChange GusPasswordChange { get; set; }

        public GusServiceUserChange GusServiceUserChange { get; set; }

        public WebProxyChange WebProxyChange { get; set; }

        public string MasterConnectionString { get; set; }

        public SecurityCenterCredentials SecurityCenterCredentials { get; set; }

        public string SecurityCenterDirectory { get; set; }

        public IEnumerable<ServerAddress> ServerAddresses { get; set; }

        public int? ServerAdminPort { get; set; }
    }
}
