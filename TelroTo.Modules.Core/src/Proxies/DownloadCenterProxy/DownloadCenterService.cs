/*
 * A download center client with a single call, which reads the API version as a JSON string and
 * returns it synchronously through WaitResult. It passes false for reporting authentication
 * failures as security failures.
 */
using System;
using TelroTo.Modules.Core.Extensions;
using TelroTo.Modules.Core.Proxies.Services;

namespace TelroTo.Modules.Core.Proxies.DownloadCenterProxy
{
    /// <summary>
    /// JSON client of the online download center.
    /// </summary>
    public class DownloadCenterService : JsonServiceClient, IDownloadCenterService
    {
        public DownloadCenterService(Uri baseAddress, TimeSpan timeout)
            : base(baseAddress, timeout, false)
        {
        }

        public string GetApiVersion() => GetAsync<string>("api/downloadcenter/version").WaitResult();
    }
}
