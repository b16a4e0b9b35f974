/*
 * Calls the update service through the base's synchronous Get and Post, with JSON bodies. Before
 * each call, PrepareRequest adds the forwarding header and, when a raw token is held, a bearer
 * authorization. A 403 answer becomes a ForbiddenException and every other failed status a
 * WebServiceException, so callers can tell a refused token apart. Configuration and list calls
 * turn an empty answer into an empty result, while license and installation calls return exactly
 * what was deserialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Model.Gpacks;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.ProductReleases;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.Model.Updates;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Models.Online;
using TelroTo.OnlineServiceProxy.Models.Online.Exceptions;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>
    /// Client of the online update service. Each request carries the token as a bearer
    /// authorization; a request with no token goes out without it (anonymous).
    /// </summary>
    public class UpdateWebService : WebServiceBase, IUpdateWebService
    {
        /// <summary>
        /// Routes are joined to the base address after a trailing slash. They must not begin with a
        /// slash, or they would replace any path in the base address.
        /// </summary>
        public const string UpdatesRoute = "api/v1/Updates";
        public const string ValidUpdatesRoute = "api/v1/ValidUpdates";
        public const string GpacksRoute = "api/v1/Gpacks";
        public const string InstallationRequestsRoute = "api/v1/InstallationRequests";
        public const string UpgradedLicenseRoute = "api/v1/Licenses/Upgrade";
        public const string RefreshedLicenseRoute = "api/v1/Licenses/Refresh";
        public const string ProductBlueprintsRoute = "api/v1/ProductBlueprints";
        public const string ProductReleasesRoute = "api/v1/ProductReleases";
        public const string StatusRoute = "api/v1/Status";

        /// <summary>
        /// Kept for the instance's lifetime. A null token, or one without RawToken, means every
        /// request goes out anonymous.
        /// </summary>
        private readonly Token _token;

        public UpdateWebService(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, UpdateWebServiceOptions options, Token token)
            : base(logHelperFactory, mappingHelper, options)
        {
            _token = token;
        }

        protected override void PrepareRequest(HttpRequestMessage request)
        {
            // The base runs first so the forwarding header is added whether or not a token is
            // present.
            base.PrepareRequest(request);
            if (_token?.RawToken != null)
            {
                request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", _token.RawToken.RawData);
            }
        }

        protected override Exception CreateException(HttpStatusCode statusCode, IList<OnlineError> errors, string message)
        {
            // Forbidden gets its own type so a refused token can be caught separately. Every other
            // unsuccessful status, 401 included, becomes a WebServiceException.
            if (statusCode == HttpStatusCode.Forbidden)
                return new ForbiddenException(errors, message);
            return new WebServiceException(statusCode, errors, message);
        }

        public GpackConfiguration GetUpdates(GetUpdatesRequest request)
            => Post<GpackConfiguration>(UpdatesRoute, request) ?? new GpackConfiguration();

        public IEnumerable<Update> GetValidUpdates(GetValidUpdatesRequest request)
            => Post<List<Update>>(ValidUpdatesRoute, request) ?? new List<Update>();

        public IEnumerable<Gpack> GetGpacks(GpacksRequest request)
            => Post<List<Gpack>>(GpacksRoute, request) ?? new List<Gpack>();

        public bool SubmitInstallationRequest(InstallationRequest installationRequest)
            => Post<bool>(InstallationRequestsRoute, installationRequest);

        public string GetScUpgradedLicense(UpgradeScLicenseRequest request)
            => Post<string>(UpgradedLicenseRoute, request);

        public string GetScRefreshedLicense(RefreshScLicenseRequest request)
            => Post<string>(RefreshedLicenseRoute, request);

        public IEnumerable<ProductBlueprint> GetProductBlueprints(bool isTestUnit)
            => Get<List<ProductBlueprint>>(ProductBlueprintsRoute + "?isTestUnit=" + (isTestUnit ? "true" : "false")) ?? new List<ProductBlueprint>();

        public IEnumerable<ProductRelease> GetProductReleases()
            => Get<List<ProductRelease>>(ProductReleasesRoute) ?? new List<ProductRelease>();

        /// <summary>True when the service answers its status route successfully; false on any failure.</summary>
        public bool TestUpdaterServiceEndpoint()
        {
            try
            {
                // The body is ignored. Only a thrown exception counts as unreachable, whether it
                // comes from a failed status, a timeout or a connection error.
                Get<string>(StatusRoute);
                return true;
            }
            catch (Exception ex)
            {
                // Logger is null when no log factory was given, hence the conditional call.
                Logger?.TraceError(ex, "Update service endpoint not reachable");
                return false;
            }
        }
    }
}
