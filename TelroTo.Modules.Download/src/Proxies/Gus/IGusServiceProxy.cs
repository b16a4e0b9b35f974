/*
 * Declares calls to the Gus service: request a download by integer gpack id and get a Guid, fetch
 * a request by Guid, check locality and read current download info, plus a legacy group that
 * returns strings and flags.
 */
using System;
using TelroTo.Business.Model;
using TelroTo.Modules.Download.Business.Models;

namespace TelroTo.Modules.Download.Proxies.Gus
{
    public interface IGusServiceProxy
    {
        Guid DownloadRequest(int gpackId);

        DownloadRequest GetDownloadRequest(Guid id);

        bool IsLocal();

        CurrentDownloadInfo GetCurrentDownloadInfo();

        #region Legacy

        string LegacyGetDownloadToken();

        bool LegacyHasInternetConnection();

        bool LegacyHasDiskSpace(string fileUrl);

        string LegacyDownloadRequest(GpackItemAndRegexWrapper item);

        #endregion
    }
}
