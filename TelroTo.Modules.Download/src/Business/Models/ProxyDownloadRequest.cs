/*
 * Download request that also lists GusRouteIds, empty rather than null by default, and that
 * expires under the proxy request limit.
 */
using System.Collections.Generic;
using System.Linq;
using TelroTo.Business.Model;

namespace TelroTo.Modules.Download.Business.Models
{
    public class ProxyDownloadRequest : DownloadRequest
    {
        public IEnumerable<string> GusRouteIds { get; set; } = Enumerable.Empty<string>();
    }
}
