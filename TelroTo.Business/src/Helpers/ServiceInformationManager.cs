using TelroTo.Business.Model;
using TelroTo.Business.Model.Information;
using TelroTo.Business.Model.Serialization.ServiceInformation.V1;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using ServiceInformation = TelroTo.Business.Model.Information.ServiceInformation;
using ServiceInformationSerialized = TelroTo.Business.Model.Serialization.ServiceInformation.V1.ServiceInformation;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Provides methods to save the certificate and the service information.
    /// </summary>
    public class ServiceInformationManager : IServiceInformationManager
    {
        /// <summary>
        /// Writes the local https endpoint and the certificate found by thumbprint to
        /// ServiceInformation.xml in the configured folder.
        /// </summary>
        private const string FileExtension   = ".xml";

        private readonly ILoggerHelper _logger;
        private readonly IMappingHelper _mappingHelper;
        private readonly ISerializationManager _serializer;
        private readonly string _folderPath;
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly string _fileName = "ServiceInformation.xml";


        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceInformationManager"/> class.
        /// </summary>
        public ServiceInformationManager(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, ISerializationManager serializer, string folderPath,
            IUpdaterServiceParameters updaterServiceParameters)
        {
            // Rejects empty or whitespace paths too, not only null, though the exception type
            // names null.
            if (string.IsNullOrWhiteSpace(folderPath))
            {
                throw new ArgumentNullException(nameof(folderPath));
            }

            _logger = logHelperFactory.CreateLoggerHelper(nameof(ServiceInformationManager));
            _mappingHelper = mappingHelper;
            _serializer = serializer;
            _folderPath = folderPath;
            _updaterServiceParameters = updaterServiceParameters;
        }

        /// <summary>
        /// Saves the service information.
        /// </summary>
        public void Set()
        {
            var serviceInformation = GetServiceInformationOrDefault();

            // A missing certificate or any failure while building the information surfaces here as
            // one generic exception; the cause is only in the log.
            if (serviceInformation == null)
            {
                throw new InvalidOperationException("An error occurred while setting service information");
            }

            // Creates the folder and any missing parents, and does nothing if it already exists,
            // so it is safe to call on every Set.
            EnsureFolderIsCreated(_folderPath);

            var serviceInformationSerialized = _mappingHelper.Map<ServiceInformation, ServiceInformationSerialized>(serviceInformation);

            _serializer.SerializeToXml(serviceInformationSerialized, GetFilePath());
        }

        private ServiceInformation GetServiceInformationOrDefault()
        {
            try
            {
                var certificate = GetLocalGusCertificate();
                if (certificate == null)
                {
                    return null;
                }

                // Always names localhost, so the endpoint only matches certificates valid for that
                // host.
                var endpoint = new Uri($"https://{"localhost"}:{GlobalConstants.GetHttpsWebApiPort()}/");
                return new ServiceInformation { Endpoint = endpoint, Certificate = certificate };
            }
            catch (Exception e)
            {
                _logger.TraceError(e, "An error occurred while retrieving service information certificate");
            }

            return null;
        }

        private string GetFilePath()
        {
            var filename = _fileName ?? String.Empty;
            return Path.Combine(_folderPath, filename);
        }

        private void EnsureFolderIsCreated(string folderPath)
        {
            Directory.CreateDirectory(folderPath);
        }

        /// <summary>
        /// Gets the local gus certificate from the my sub store.
        /// </summary>
        /// <returns>The local gus certificate located in the my store.</returns>
        public virtual X509Certificate2 GetLocalGusCertificate()
        {
            // Searches only the LocalMachine store by the thumbprint held in the updater
            // parameters.
            return CertificateHelper.GetCertificateFromStore(StoreLocation.LocalMachine, _updaterServiceParameters.CertificateThumbprint);
        }
    }
}
