using System.Configuration;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// The addresses of the online services the update service talks to, and the first waits
    /// before its background check and enrolment, read by Load() from the program's appSettings
    /// (keys named as the properties). A key that is absent leaves its property null.
    /// </summary>
    public class ApplicationParameters : IApplicationParameters
    {
        public string AuthenticateServiceUrl { get; set; }
        public string UpdaterServiceBaseUrl { get; set; }
        public string SystemReportServiceUrl { get; set; }
        public string DownloadCenterUrl { get; set; }
        public int? FirstCheckWaitTime { get; set; }
        public int? FirstEnrollWaitTime { get; set; }

        public ApplicationParameters()
        {
            Load();
        }

        public void Load()
        {
            var settings = ConfigurationManager.AppSettings;
            AuthenticateServiceUrl = settings[nameof(AuthenticateServiceUrl)];
            UpdaterServiceBaseUrl = settings[nameof(UpdaterServiceBaseUrl)];
            SystemReportServiceUrl = settings[nameof(SystemReportServiceUrl)];
            DownloadCenterUrl = settings[nameof(DownloadCenterUrl)];
            FirstCheckWaitTime = int.TryParse(settings[nameof(FirstCheckWaitTime)], out var firstCheck) ? firstCheck : (int?)null;
            FirstEnrollWaitTime = int.TryParse(settings[nameof(FirstEnrollWaitTime)], out var firstEnroll) ? firstEnroll : (int?)null;
        }
    }
}
