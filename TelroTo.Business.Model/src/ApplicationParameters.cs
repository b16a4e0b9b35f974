using System.Configuration;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// The service's addresses and first waits, from the appSettings of its configuration file
    /// (keys named as the properties). Unset keys leave the value as it was.
    /// </summary>
    public class ApplicationParameters : IApplicationParameters
    {
        public string AuthenticateServiceUrl { get; set; }
        public string UpdaterServiceBaseUrl { get; set; }
        public string SystemReportServiceUrl { get; set; }
        public string DownloadCenterUrl { get; set; }
        public int? FirstCheckWaitTime { get; set; }
        public int? FirstEnrollWaitTime { get; set; }

        public void Load()
        {
            var settings = ConfigurationManager.AppSettings;
            AuthenticateServiceUrl = settings[nameof(AuthenticateServiceUrl)] ?? AuthenticateServiceUrl;
            UpdaterServiceBaseUrl = settings[nameof(UpdaterServiceBaseUrl)] ?? UpdaterServiceBaseUrl;
            SystemReportServiceUrl = settings[nameof(SystemReportServiceUrl)] ?? SystemReportServiceUrl;
            DownloadCenterUrl = settings[nameof(DownloadCenterUrl)] ?? DownloadCenterUrl;
            FirstCheckWaitTime = ReadInt(settings[nameof(FirstCheckWaitTime)]) ?? FirstCheckWaitTime;
            FirstEnrollWaitTime = ReadInt(settings[nameof(FirstEnrollWaitTime)]) ?? FirstEnrollWaitTime;
        }

        private static int? ReadInt(string text)
        {
            return int.TryParse(text, out var value) ? value : (int?)null;
        }
    }
}
