/*
 * Declares a single parameterless void cleanup call for download requests.
 */
namespace TelroTo.Modules.Download.Business
{
    public interface IDownloadModuleCleanupBusiness
    {
        void CleanupDownloadRequests();
    }
}
