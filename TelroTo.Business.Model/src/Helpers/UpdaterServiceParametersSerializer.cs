/*
 * Loads and saves updater service parameters as XML in two layouts, told apart by an optional
 * SerializerVersion element under the UpdaterServiceParameters root. Deserialize reads the version
 * with XDocument, then loads the file again through the XML manager and builds the V1 or V2
 * serializable object before mapping it to the business model. When a V1 file is read, the mapped
 * CertificateThumbprint is replaced by the thumbprint GusCertificateHelper finds at that moment.
 * Any read failure is logged and replaced by defaults from an empty V2 object. Serialize always
 * writes the V2 type and has no error handling, so its exceptions reach the caller.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using TelroTo.Business.Model.Serialization.UpdateServiceParameters.V2;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Model.Helpers
{
    /// <see cref="IUpdaterServiceParametersSerializer"/>
    public class UpdaterServiceParametersSerializer : IUpdaterServiceParametersSerializer
    {
        private readonly ILoggerHelper _logger;

        private readonly IMappingHelper _mappingHelper;

        private readonly IXmlManager _xmlManager;

        private readonly ISerializationManager _serializer;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdaterServiceParametersSerializer"/> class.
        /// </summary>
        /// <param name="logHelperFactory">The log helper factory</param>
        /// <param name="mappingHelper">The mapping helper</param>
        /// <param name="xmlManager">The xml manager</param>
        /// <param name="serializer">The serialization manager</param>
        public UpdaterServiceParametersSerializer(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IXmlManager xmlManager, ISerializationManager serializer)
        {
            _mappingHelper = mappingHelper;
            _serializer = serializer;
            _xmlManager = xmlManager;
            // The logger is named after this class so its entries can be told apart from those of
            // the master parameters serializer.
            _logger = logHelperFactory.CreateLoggerHelper(nameof(UpdaterServiceParametersSerializer));
        }

        /// <see cref="IUpdaterServiceParametersSerializer.Deserialize"/>
        public UpdaterServiceParameters Deserialize(string filePath)
        {
            try
            {
                var serializerVersion = GetSerializerVersion(filePath);
                return GetUpdaterServiceParameters(serializerVersion, filePath);
            }
            catch (Exception e)
            {
                // Callers always get an object back; a wrong root, a bad or unknown version, or a
                // load error all produce the defaults.
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_DESERIALIZE_UPDATER_SERVICE_PARAMETERS);
                return GetDefaultUpdaterServiceParameters();
            }
        }

        /// <see cref="IUpdaterServiceParametersSerializer.GetDefaultUpdaterServiceParameters"/>
        public UpdaterServiceParameters GetDefaultUpdaterServiceParameters()
        {
            // Defaults are whatever the V2 serializable constructor yields for a null document,
            // mapped to the business model.
            return _mappingHelper.Map<Serialization.UpdateServiceParameters.V2.UpdaterServiceParameters, UpdaterServiceParameters>(new Serialization.UpdateServiceParameters.V2.UpdaterServiceParameters(null));
        }

        /// <see cref="IUpdaterServiceParametersSerializer.Serialize"/>
        public void Serialize(UpdaterServiceParameters parameters, string filePath)
        {
            var serializable = _mappingHelper.Map<UpdaterServiceParameters, Serialization.UpdateServiceParameters.V2.UpdaterServiceParameters>(parameters);
            // Unlike Deserialize, nothing is caught or logged here; mapping or write errors
            // propagate to the caller.
            _serializer.SerializeToXml(serializable, filePath);
        }

        private int GetSerializerVersion(string filePath)
        {
            try
            {
                // A root with any other name throws SerializationException, which is logged here
                // and again by Deserialize.
                var updaterServiceParameters = XDocument.Load(filePath).Elements("UpdaterServiceParameters").FirstOrDefault();
                if (updaterServiceParameters == null)
                {
                    throw new SerializationException();
                }

                var serializerVersion = updaterServiceParameters.Elements("SerializerVersion").FirstOrDefault();
                // No SerializerVersion element means version 1; for example, the text "2" gives 2,
                // and non-numeric text throws FormatException.
                return serializerVersion is null ? 1 : int.Parse(serializerVersion.Value);
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_DESERIALIZE_UPDATER_SERVICE_PARAMETERS_SERIALIZER_VERSION);
                // Rethrown so that Deserialize falls back to defaults.
                throw;
            }
        }

        private UpdaterServiceParameters GetUpdaterServiceParameters(int serializerVersion, string filePath)
        {
            // A second read of the same file, through the XML manager rather than XDocument.Load.
            var xDocument = _xmlManager.Load(filePath);

            switch (serializerVersion)
            {
                case 1:
                    var serializableV1 = new Serialization.UpdateServiceParameters.V1.UpdaterServiceParameters(xDocument);
                    // V1 data is mapped straight to the current business model; the variable name
                    // reflects that the target is the current model.
                    var settingsV2 = _mappingHelper.Map<Serialization.UpdateServiceParameters.V1.UpdaterServiceParameters, UpdaterServiceParameters>(serializableV1);

                    // Explicitly get original S/MIME Certificate thumbprint at setting migration
                    // since Certificate 2016 removal will happen at migration and impact it.
                    settingsV2.CertificateThumbprint = GetCertificateThumbprintV1();

                    // The thumbprint is overwritten even when the lookup finds no certificate, in
                    // which case it becomes null.
                    return settingsV2;
                case 2:
                    var serializableV2 = new Serialization.UpdateServiceParameters.V2.UpdaterServiceParameters(xDocument);
                    return _mappingHelper.Map<Serialization.UpdateServiceParameters.V2.UpdaterServiceParameters, UpdaterServiceParameters>(serializableV2);
                default:
                    // An unrecognised version, such as 3, ends up here and leads Deserialize to
                    // return defaults.
                    throw new ArgumentException(CommonResources.STE_LOG_INVALID_UPDATER_SERVICE_PARAMETERS_SERIALIZER_VERSION, nameof(serializerVersion));
            }
        }

        /// <summary>
        /// Gets the V1 original S/MIME certificate thumbprint from the store.
        /// </summary>
        /// <returns>The thumbprint if found.</returns>
        private string GetCertificateThumbprintV1()
        {
            // The null-conditional operator yields null when TryGetGusCertificateV1 returns no
            // certificate.
            return GusCertificateHelper.TryGetGusCertificateV1()?.Thumbprint;
        }
    }
}
