/*
 * Sends a slave's enrollment, certificate, state, products, updates, alerts and update results to
 * the master. Routes with an {id} placeholder get the escaped GusId from the options through
 * WithId. Products and updates are serialized up front with their type names so the master can
 * tell the concrete kinds apart. Every call goes through the base class's Post or Put, and only
 * enrollment returns an answer to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.Updates;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Security;

namespace TelroTo.OnlineServiceProxy
{
    /// <summary>
    /// Client of the master update service's slave routes. The slave authenticates with its client
    /// certificate; the master's certificate must satisfy one of the validators (pinning).
    /// </summary>
    public class MasterService : WebServiceBase, IMasterService
    {
        private readonly MasterServiceOptions _masterOptions;

        public MasterService(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, MasterServiceOptions options,
            IEnumerable<ICertificateValidator> certificateValidators)
            : base(logHelperFactory, mappingHelper, options, certificateValidators, options?.ClientCertificate)
        {
            _masterOptions = options;
        }

        /// <summary>
        /// For a route x/{id}/y and GusId "a b", the result is x/a%20b/y; a null GusId leaves an
        /// empty segment.
        /// </summary>
        private string WithId(string route) => route.Replace("{id}", Uri.EscapeDataString(_masterOptions.GusId ?? string.Empty));

        /// <summary>Products and updates are abstract: each names its kind ("$type"), as the answers of the online service do.</summary>
        private static JArray WithKinds<T>(IEnumerable<T> items) => JArray.FromObject(items.ToList(), JsonSerializer.Create(AnswerSettings));

        public SlaveEnrollmentState Enroll(SlaveEnrollmentRequest enrollmentRequest)
            => Post<SlaveEnrollmentState>(GlobalConstants.SLAVE_ENROLL_REST_API_ROUTE, new
            {
                enrollmentRequest.GusId,
                enrollmentRequest.Name,
                enrollmentRequest.IsLocal,
                enrollmentRequest.ServerId
            });

        public void UpdateSlaveCertificate(X509Certificate2 oldCertificate)
            => Put<object>(WithId(GlobalConstants.SLAVE_UPDATE_CERTIFICATE_REST_API_ROUTE),
                new { Certificate = oldCertificate == null ? null : Convert.ToBase64String(oldCertificate.RawData) });

        /// <summary>
        /// This route is used as it is, without WithId.
        /// </summary>
        public void SendGusState(GusState gusState) => Put<object>(GlobalConstants.SLAVE_GUS_STATE_REST_API_ROUTE, gusState);

        public void SendProducts(IEnumerable<Product> products) => Put<object>(WithId(GlobalConstants.V2_SLAVE_PRODUCTS_REST_API_ROUTE), WithKinds(products));

        public void SendUpdates(IEnumerable<Update> updates) => Put<object>(WithId(GlobalConstants.V2_SLAVE_UPDATES_REST_API_ROUTE), WithKinds(updates));

        /// <summary>
        /// Alerts are passed as they are, without the type names that products and updates get.
        /// </summary>
        public void SendAlerts(IEnumerable<Alert> alerts) => Put<object>(WithId(GlobalConstants.V2_SLAVE_ALERTS_REST_API_ROUTE), alerts);

        public void SendUpdateResults(Guid id, InstallationRequests updateResults)
            => Put<object>(WithId(GlobalConstants.V2_SLAVE_UPDATE_RESULTS_REST_API_ROUTE) + "?requestId=" + id, updateResults);
    }
}
