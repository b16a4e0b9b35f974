using System;
using TelroTo.Business.Managers;

namespace TelroTo.Modules.Download.Managers
{
    /// <summary>
    /// Keeps the download requests, by id, in the download request list file of the cache folder.
    /// </summary>
    public interface IDownloadRequestManager : IEntityManager<Guid, Business.Models.DownloadRequest>
    {
    }
}
