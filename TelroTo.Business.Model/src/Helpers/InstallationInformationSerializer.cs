/*
 * Loads and saves installation information as XML through a separate V1 serialization type.
 * Reading deserializes the file into the V1 type and then maps it to the business model; writing
 * maps the model to V1 first and then serializes it. Each direction writes a trace message before
 * it starts and catches every exception, logging it instead of rethrowing. So callers see a
 * failure only as a null result from Deserialize, or not at all from Serialize.
 */
using System;
using TelroTo.Business.Model.Installation;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Model.Helpers
{
    public class InstallationInformationSerializer : IInstallationInformationSerializer
    {
        public InstallationInformationSerializer(IMappingHelper mappingHelper, ISerializationManager serializer, ILogHelperFactory logHelperFactory)
        {
            _mappingHelper = mappingHelper;
            _serializer = serializer;
            // The logger is named after this class so its traces can be told apart from other
            // components.
            _loggerHelper = logHelperFactory.CreateLoggerHelper(nameof(InstallationInformationSerializer));
        }

        private readonly IMappingHelper _mappingHelper;
        private readonly ISerializationManager _serializer;
        private readonly ILoggerHelper _loggerHelper;

        public InstallationInformation Deserialize(string filePath)
        {
            try
            {
                _loggerHelper.TraceInformation(CommonResources.STE_LOG_LOADING_INSTALLATION_INFORMATION);
                // The file is read into the versioned V1 shape first; the business model is
                // produced only by the mapping on the next line.
                var serializableInstallInfo = _serializer.DeserializeFromXml<TelroTo.Business.Model.Serialization.InstallationInformation.V1.InstallationInformation>(filePath);
                return _mappingHelper.Map<TelroTo.Business.Model.Serialization.InstallationInformation.V1.InstallationInformation, InstallationInformation>(serializableInstallInfo);
            }
            catch (Exception e)
            {
                // Any failure, from an unreadable file to a mapping error, is logged and turned
                // into null, so callers must check the result for null.
                _loggerHelper.TraceError(e, CommonResources.STE_LOG_FAILED_TO_DESERIALIZE_INSTALLATION_INFORMATION);
                return null;
            }
        }

        public void Serialize(InstallationInformation installationInformation, string filePath)
        {
            try
            {
                _loggerHelper.TraceInformation(CommonResources.STE_LOG_PERSISTING_INSTALLATION_INFORMATION);
                var serializableInstallInfo = _mappingHelper.Map<InstallationInformation, TelroTo.Business.Model.Serialization.InstallationInformation.V1.InstallationInformation>(installationInformation);
                _serializer.SerializeToXml(serializableInstallInfo, filePath);
            }
            catch (Exception e)
            {
                // Errors are logged but not rethrown; the caller cannot tell from this method
                // whether the file was written.
                _loggerHelper.TraceError(e, CommonResources.STE_LOG_FAILED_TO_SERIALIZE_INSTALLATION_INFORMATION);
            }
        }
    }
}
