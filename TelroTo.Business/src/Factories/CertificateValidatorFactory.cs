using System;
using System.Security.Cryptography.X509Certificates;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.Security;
using TelroTo.Common.Extensions;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy.Security;

namespace TelroTo.Business.Factories
{
    /// <summary>
    /// Factory for <see cref="ICertificateValidatorFactory"/>
    /// </summary>
    public class CertificateValidatorFactory : ICertificateValidatorFactory
    {
        private readonly ILoggerHelper _loggerHelper;
        private readonly ILogHelperFactory _logHelperFactory;
        private readonly IServerCertificateManager _serverCertificateManager;
        private readonly IRecruitMachineCertificateManager _recruitMachineCertificateManager;

        /// <summary>
        /// Creates a new instance of type <see cref="CertificateValidatorFactory"/>
        /// </summary>
        /// <param name="logHelperFactory">An instance of type <see cref="ILogHelperFactory"/></param>
        /// <param name="serverCertificateManager">An instance of type <see cref="IServerCertificateManager"/></param>
        /// <param name="recruitMachineCertificateManager">An instance of type <see cref="IRecruitMachineCertificateManager"/></param>
        public CertificateValidatorFactory(ILogHelperFactory logHelperFactory,
            IServerCertificateManager serverCertificateManager,
            IRecruitMachineCertificateManager recruitMachineCertificateManager)
        {
            _logHelperFactory = logHelperFactory;
            _loggerHelper = logHelperFactory.CreateLoggerHelper("CertificateValidatorFactory");
            _serverCertificateManager = serverCertificateManager;
            _recruitMachineCertificateManager = recruitMachineCertificateManager;
        }

        /// <summary>
        /// Returns a certificate validator that enable pinning Master certificate
        /// </summary>
        /// <param name="masterServiceOptions">An instance of type <see cref="MasterServiceOptions"/></param>
        /// <returns>An instance of type <see cref="ICertificateValidator"/></returns>
        public ICertificateValidator GetPinCertificateValidator(MasterServiceOptions masterServiceOptions)
        {
            // Both delegates capture masterServiceOptions, so they read BaseAddress when the
            // validator invokes them, not when it is created.
            return new PinCertificateValidator(_logHelperFactory)
            {
                GetPinnedCertificateDelegate = () => {
                    // GetEndpoint reads BaseAddress without a null check, so this lookup throws
                    // when BaseAddress is null. The pin delegate, by contrast, checks first.
                    var pinnedCertificate = GetPinnedCertificate(masterServiceOptions);

                    if (pinnedCertificate != null) return pinnedCertificate;

                    var hostName = masterServiceOptions.BaseAddress?.Host;
                    _loggerHelper.TraceInformation(
                        $"Server certificate not found for %%{hostName}%%");
                    return null;
                },
                PinCertificateDelegate = (certificate) =>
                {
                    // With no base address there is no endpoint to pin against, so null is
                    // returned and nothing is stored.
                    if (masterServiceOptions.BaseAddress == null)
                        return null;

                    var endpoint = GetEndpoint(masterServiceOptions);

                    var pinnedCertificate = PinCertificate(endpoint, certificate);

                    if (pinnedCertificate == null) return null;

                    var hostName = masterServiceOptions.BaseAddress?.Host;
                    _loggerHelper.TraceInformation(
                        $"Server certificate pinned for %%{hostName} (ThumbprintSha256={pinnedCertificate.ThumbprintSha256})%%");

                    return pinnedCertificate;
                }
            };
        }

        /// <summary>
        /// Returns a certificate validator that enable pinning server certificate(The server we are currently connected to)
        /// </summary>
        /// <param name="certificate">An instance of type <see cref="X509Certificate"/></param>
        /// <returns>An instance of type <see cref="ICertificateValidator"/></returns>
        public ICertificateValidator GetServerCertificateValidator(X509Certificate certificate)
        {
            return new ServerCertificateValidator(_logHelperFactory, certificate);
        }

        /// <summary>
        /// Returns a certificate validator that enable saving a recruitment certificate
        /// </summary>
        public ICertificateValidator GetSaveSlaveCertificateValidator()
        {
            return new SaveRecruitmentCertificateValidator(_logHelperFactory, _recruitMachineCertificateManager);
        }

        /// <summary>
        /// Returns a certificate validator that enable comparing a recruitment certificate with a saved one
        /// </summary>
        public ICertificateValidator GetCompareSlaveCertificateValidator()
        {
            return new RecruitmentCertificateValidator(_logHelperFactory, _recruitMachineCertificateManager);
        }

        private string GetEndpoint(MasterServiceOptions masterServiceOptions)
        {
            // The endpoint key is host:port, for example "server01:443". A different port for the
            // same host is pinned separately.
            return $"{masterServiceOptions.BaseAddress.Host}:{masterServiceOptions.BaseAddress.Port}";
        }

        private PinnedCertificate GetPinnedCertificate(MasterServiceOptions masterServiceOptions)
        {
            var endpoint = GetEndpoint(masterServiceOptions);

            return _serverCertificateManager.GetSingle(endpoint);
        }

        private PinnedCertificate PinCertificate(string endpoint, X509Certificate certificate)
        {
            if (string.IsNullOrWhiteSpace(endpoint))
                throw new ArgumentNullException(nameof(endpoint));

            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));

            // Wrapped as X509Certificate2 so the SHA-256 thumbprint extension and the stored
            // certificate can use it.
            var certificate2 = new X509Certificate2(certificate);
            var thumbprint = certificate2.GetCertificateThumbprintSha256();

            var pinnedCertificate = new ServerPinnedCertificate
            {
                Endpoint = endpoint,
                ThumbprintSha256 = thumbprint,
                Certificate = certificate2,
                Active = true
            };

            // If the add returns null, the pin stored for this endpoint is read back. The result
            // can be a certificate pinned earlier rather than the one passed in.
            return _serverCertificateManager.AddOrGetExisting(pinnedCertificate) ??
                   _serverCertificateManager.GetSingle(endpoint);
        }
    }
}
