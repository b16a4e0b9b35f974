/*
 * Extends the base download request with the Guid of the app to download.
 */
using System;

namespace TelroTo.Business.Model.DownloadRequests
{
    public class AppDownloadRequest : DownloadRequest
    {
        public Guid AppId { get; set; }
    }
}
