/*
 * Talks to the service set in SlaveServiceOptions through the base JSON over HTTP pipeline. It
 * presents the options' client certificate and lets the given validators judge the server
 * certificate. It offers a root probe and a recruitment post.
 */
using System.Collections.Generic;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Security;

namespace TelroTo.OnlineServiceProxy
{
    public class SlaveService : WebServiceBase, ISlaveService
    {
        /// <summary>
        /// The null-conditional lets a null options reach the base constructor, which then throws
        /// ArgumentNullException instead of a NullReferenceException being raised here.
        /// </summary>
        public SlaveService(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, SlaveServiceOptions options,
            IEnumerable<ICertificateValidator> certificateValidators)
            : base(logHelperFactory, mappingHelper, options, certificateValidators, options?.ClientCertificate)
        {
        }

        /// <summary>Connects to the service's root; the TLS handshake shows its certificate to the validators.</summary>
        public void GetRoot() => Get<string>(string.Empty);

        /// <summary>
        /// The answer is read as object and dropped. An unsuccessful status still throws through
        /// CreateException.
        /// </summary>
        public void Recruit(RecruitmentRequest recruitmentRequest) => Post<object>(GlobalConstants.RECRUITMENT_REQUEST_API_ROUTE, recruitmentRequest);
    }
}
