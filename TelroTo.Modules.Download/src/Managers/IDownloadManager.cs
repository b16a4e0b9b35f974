using TelroTo.Business.Managers;

namespace TelroTo.Modules.Download.Managers
{
    /// <summary>
    /// Keeps the downloads, by id, in the download list file of the cache folder.
    /// </summary>
    public interface IDownloadManager : IEntityManager<int, Business.Models.Download>
    {
    }
}
