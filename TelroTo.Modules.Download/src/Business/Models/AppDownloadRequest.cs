/*
 * Download request tied to an app by AppId; it expires under the general request limit.
 */
using System;

namespace TelroTo.Modules.Download.Business.Models
{
    public class AppDownloadRequest : DownloadRequest
    {
        public Guid AppId { get; set; }
    }
}
