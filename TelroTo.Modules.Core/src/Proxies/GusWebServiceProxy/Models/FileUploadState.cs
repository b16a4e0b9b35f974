// Wire model of the online GUS web service (data collection uploads).
namespace TelroTo.Modules.Core.Proxies.GusWebServiceProxy.Models
{
    public enum FileUploadState
    {
        Pending = 0,
        Processing = 1,
        Completed = 2,
        Failed = 3,
        Cancelled = 4
    }
}
