using System;
using TelroTo.Business.Model;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>The REST API of a peer update service (its proxy and download routes).</summary>
    public interface IGusService
    {
        Guid DownloadRequest(int gpackId);
        Models.Gus.DownloadRequest GetDownloadRequest(Guid id);
        CurrentDownloadInfo GetCurrentDownloadInfo();
        bool IsLocal();
        bool IsStandalone();
        string LegacyGetDownloadToken();
        bool LegacyHasDiskSpace(string fileUrl);
        bool LegacyHasInternetConnection();
        string LegacyDownloadRequest(GpackItemAndRegexWrapper item);
    }
}
