/*
 * Contract for four service URL strings and two nullable wait-time integers, all settable, plus a
 * parameterless Load method.
 */
namespace TelroTo.Business.Model
{
    public interface IApplicationParameters
    {
        string AuthenticateServiceUrl { get; set; }

        string UpdaterServiceBaseUrl { get; set; }

        string SystemReportServiceUrl { get; set; }

        string DownloadCenterUrl { get; set; }

        int? FirstCheckWaitTime { get; set; }

        int? FirstEnrollWaitTime { get; set; }

        void Load();
    }
}
