/*
 * Every request passes through PrepareRequest, which adds the trace route header after the base
 * preparation has run. The remaining methods are thin calls that post to or get from the peer's
 * routes and return the deserialized answer. DownloadRequest returns an id that GetDownloadRequest
 * then polls. The Legacy methods call the older proxy routes named by constants.
 */
using System;
using System.Linq;
using System.Net.Http;
using TelroTo.Business.Model;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>
    /// Client of a peer update service's REST API. Each request carries the trace route header:
    /// the ids of the update services the request already went through, then this one's, so a peer
    /// can refuse loops.
    /// </summary>
    public class GusService : WebServiceBase, IGusService
    {
        public const string DownloadRequestsRoute = "api/v1/DownloadRequests";

        private readonly GusServiceOptions _gusOptions;

        public GusService(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, GusServiceOptions options)
            : base(logHelperFactory, mappingHelper, options)
        {
            _gusOptions = options;
        }

        protected override void PrepareRequest(HttpRequestMessage request)
        {
            base.PrepareRequest(request);
            // The configured route ids are copied into a new list, so appending this service's id
            // never changes the options. With route ids a and b and GusId c, the header holds a, b
            // and c joined by the separator.
            var route = (_gusOptions.GusRouteIds ?? Enumerable.Empty<string>()).ToList();
            if (!string.IsNullOrWhiteSpace(_gusOptions.GusId)) route.Add(_gusOptions.GusId);
            // With no route ids and no GusId, the header is left out entirely.
            if (route.Count > 0)
            {
                // TryAddWithoutValidation skips the header format checks and does not throw on an
                // unusual value.
                request.Headers.TryAddWithoutValidation(GlobalConstants.GUS_TRACE_ROUTE_HEADER_NAME,
                    string.Join(GlobalConstants.GUS_TRACE_ROUTE_HEADER_SEPARATOR.ToString(), route));
            }
        }

        /// <summary>
        /// The body is an anonymous object, so its JSON carries a single GpackId property; the
        /// answer is the new request's id.
        /// </summary>
        public Guid DownloadRequest(int gpackId) => Post<Guid>(DownloadRequestsRoute, new { GpackId = gpackId });

        public Models.Gus.DownloadRequest GetDownloadRequest(Guid id) => Get<Models.Gus.DownloadRequest>($"{DownloadRequestsRoute}/{id}");

        public CurrentDownloadInfo GetCurrentDownloadInfo() => Get<CurrentDownloadInfo>(GlobalConstants.REST_API_ROUTE_PROXY_GET_CURRENT_DOWNLOAD_INFO);

        public bool IsLocal() => Get<bool>(GlobalConstants.REST_API_ROUTE_PROXY_IS_LOCAL);

        public bool IsStandalone() => Get<bool>(GlobalConstants.REST_API_ROUTE_PROXY_GET_IS_STANDALONE);

        public string LegacyGetDownloadToken() => Get<string>(GlobalConstants.REST_API_ROUTE_PROXY_GET_DOWNLOAD_TOKEN);

        public bool LegacyHasDiskSpace(string fileUrl)
            => Get<bool>(GlobalConstants.REST_API_ROUTE_PROXY_HAS_DISK_SPACE + "?fileUrl=" + Uri.EscapeDataString(fileUrl ?? string.Empty));

        public bool LegacyHasInternetConnection() => Get<bool>(GlobalConstants.REST_API_ROUTE_PROXY_HAS_INTERNET);

        public string LegacyDownloadRequest(GpackItemAndRegexWrapper item) => Post<string>(GlobalConstants.REST_API_ROUTE_PROXY_DOWNLOAD_FOR_PEER, item);
    }
}
