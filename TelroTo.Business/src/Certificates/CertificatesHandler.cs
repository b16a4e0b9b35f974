/*
 * Handles certificate requests sent through the mediator: listing valid GUS certificates, saving a
 * chosen thumbprint, reading the certificate-generation flag, checking whether a thumbprint is
 * stored, and removing an SSL binding on a fixed port. Each public HandleAsync forwards to a
 * private Handle overload for its request type and wraps synchronous results in completed tasks.
 * Saving checks the thumbprint against the same list that the listing request returns and stores
 * it in the updater service parameters. It then schedules, without awaiting, a delayed web API
 * restart followed by a new master connection attempt through the mediator.
 */
using TelroTo.Business.Helpers;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Certificates;
using TelroTo.Business.Model.Initialization;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.RequestHandlers;
using TelroTo.Common.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TelroTo.Business.Certificates
{
    /// <summary>
    /// Handler for GetCertificatesRequest.
    /// </summary>
    public class CertificatesHandler : IRequestHandler<GetCertificatesRequest, IEnumerable<Certificate>>, IRequestHandler<SaveCertificateRequest>, IRequestHandler<SaveCertificateRequest, VoidType>, IRequestHandler<GetEnableCertificateGenerationRequest, Boolean>, IRequestHandler<UnbindCertificateRequest>, IRequestHandler<UnbindCertificateRequest, VoidType>, IRequestHandler<IsGusCertificateSetRequest, Boolean>
    {
        #region Fields

        private readonly ILoggerHelper _logger;
        private readonly IMediator _mediator;
        /// <summary>
        /// Holds the stored certificate thumbprint and the certificate-generation flag;
        /// SaveCertificateThumbprint writes it, and the flag and IsGusCertificateSet requests read
        /// it.
        /// </summary>
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IServiceInformationManager _serviceInformationManager;
        private readonly IProcessManager _processManager;
        /// <summary>
        /// Supplies the candidate certificates, and its list decides which thumbprints can be
        /// saved.
        /// </summary>
        private readonly ICertificateManager _certificateManager;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CertificatesHandler class.
        /// </summary>
        /// <param name="mediator">The mediator</param>
        /// <param name="logHelperFactory">The log helper factory.</param>
        /// <param name="updaterServiceParameters">The updater service parameters.</param>
        /// <param name="serviceInformationManager">The service information manager.</param>
        /// <param name="processManager">The process manager.</param>
        /// <param name="certificateManager">The certificate manager.</param>
        public CertificatesHandler(
            IMediator mediator,
            ILogHelperFactory logHelperFactory,
            IUpdaterServiceParameters updaterServiceParameters,
            IServiceInformationManager serviceInformationManager,
            IProcessManager processManager,
            ICertificateManager certificateManager)
        {
            this._logger = logHelperFactory.CreateLoggerHelper("CertificatesHandler");
            this._mediator = mediator;
            this._updaterServiceParameters = updaterServiceParameters;
            this._serviceInformationManager = serviceInformationManager;
            this._processManager = processManager;
            this._certificateManager = certificateManager;
        }

        #endregion

        #region Methods

        public async Task<IEnumerable<Certificate>> HandleAsync(GetCertificatesRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Handle runs synchronously, and Task.FromResult only wraps the lazy sequence it
            // returns.
            return await Task.FromResult(Handle(request));
        }

        public async Task<VoidType> HandleAsync(SaveCertificateRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Awaits validation and saving only; the restart steps scheduled inside Handle are
            // still pending when this returns.
            await Handle(request);
            return await VoidType.Task;
        }

        public async Task<bool> HandleAsync(GetEnableCertificateGenerationRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            return await Task.FromResult(Handle(request));
        }

        public async Task<VoidType> HandleAsync(UnbindCertificateRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Handle runs synchronously before the completed VoidType task is returned.
            Handle(request);
            return await VoidType.Task;
        }

        public async Task<Boolean> HandleAsync(IsGusCertificateSetRequest request, CancellationToken cancellationToken = default(CancellationToken))
        {
            return await Task.FromResult(Handle(request));
        }

        /// <summary>
        /// Handles the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        private IEnumerable<Certificate> Handle(GetCertificatesRequest request)
        {
            // A null request throws before the certificate manager is queried.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(GetCertificatesRequest));
            }
            // The projection is deferred, so names are built each time the result is enumerated.
            // Example: a certificate with thumbprint AB12, no friendly name and issuer CN=Root
            // gets the Name 'AB12 | CN=Root'.
            return _certificateManager.GetValidGusCertificates().Select(x =>
                new Certificate()
                {
                    Name = x.Thumbprint + " | " + GetCertificateName(x),
                    Thumbprint = x.Thumbprint
                });
        }

        /// <summary>
        /// Handles the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        private async Task Handle(SaveCertificateRequest request)
        {
            // A null request and a blank thumbprint are treated alike, and both throw before
            // anything is saved.
            if (String.IsNullOrWhiteSpace(request?.Thumbprint))
            {
                throw new ArgumentNullException(nameof(SaveCertificateRequest));
            }
            // Throws InvalidOperationException for a thumbprint that is not in the valid list, and
            // then none of the steps below run.
            await SaveCertificateThumbprint(request.Thumbprint);
            // Reached only after the thumbprint is stored. The chain that follows is not awaited:
            // it waits 2 s, sends RestartWebApiRequest, waits 5 s, then sends
            // InitializeMasterConnection. Each ContinueWith ignores its antecedent, so later steps
            // run even if an earlier one faulted, and nothing from the chain is reported to this
            // method's caller.
            _serviceInformationManager.Set();
            // We restart updater after a few seconds to finish the HTTP request
            Task.Delay(2000)
            .ContinueWith(async t => await _mediator.SendAsync(new RestartWebApiRequest())) // Restart updater to apply new certificate.
            .Unwrap()
            .ContinueWith(async t => await Task.Delay(5000)) // Wait 5 seconds to let the updater restart.
            .Unwrap()
            .ContinueWith(async t => await _mediator.SendAsync(new InitializeMasterConnection())); // Retry connecting to the master.
        }

        /// <summary>
        /// Handles the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        private Boolean Handle(GetEnableCertificateGenerationRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(GetEnableCertificateGenerationRequest));
            }
            // Returns the stored setting directly; the request carries no data.
            return _updaterServiceParameters.EnableCertificateGeneration;
        }

        /// <summary>
        /// Handles the specified request.
        /// </summary>
        /// <param name="request">The request.</param>
        private void Handle(UnbindCertificateRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(UnbindCertificateRequest));
            }

            // Unbind certificate on update service port.
            _processManager.StartProcess("netsh", "http delete sslcert ipport=0.0.0.0:4595", -1, true);
        }

        /// <summary>
        /// Sets the certificate thumbprint.
        /// </summary>
        /// <param name="thumbprint">The thumbprint.</param>
        /// <returns></returns>
        private async Task SaveCertificateThumbprint(String thumbprint)
        {
            // Goes through the listing handler, so only certificates the manager reports as valid
            // qualify. The match ignores case, e.g. 'ab12' matches 'AB12'.
            var certificate = (await HandleAsync(new GetCertificatesRequest())).FirstOrDefault(x => x.Thumbprint.Equals(thumbprint, StringComparison.InvariantCultureIgnoreCase));
            if (certificate != null)
            {
                // Stores the thumbprint as passed in, not in the casing of the matched
                // certificate.
                _updaterServiceParameters.SaveCertificateThumbprint(thumbprint);
            }
            else
            {
                throw new InvalidOperationException("Certificate is not valid.");
            }
        }

        /// <summary>
        /// Gets certificate issuer.
        /// </summary>
        /// <param name="certificate">The certificate.</param>
        /// <returns></returns>
        private string GetCertificateName(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate)
        {
            // FriendlyName is used when it has any non-whitespace text; otherwise the Issuer
            // distinguished name is used.
            if (String.IsNullOrWhiteSpace(certificate.FriendlyName))
            {
                return certificate.Issuer;
            }
            else
            {
                return certificate.FriendlyName;
            }
        }

        private bool Handle(IsGusCertificateSetRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(IsGusCertificateSetRequest));
            }
            // True for any non-blank stored thumbprint; it is not checked again against the valid
            // certificate list.
            return !String.IsNullOrWhiteSpace(_updaterServiceParameters.CertificateThumbprint);
        }

        #endregion
    }
}
