/*
 * Starts GusRouteIds as an empty sequence, so readers get no null unless one is assigned.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelroTo.Business.Model.DownloadRequests
{
    public class ProxyDownloadRequest : DownloadRequest
    {
        public IEnumerable<string> GusRouteIds { get; set; } = Enumerable.Empty<string>();
    }
}
