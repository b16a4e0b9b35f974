/*
 * Reads and writes the pending installation request and the stored installation results as XML at
 * fixed paths taken from GlobalConstants. Each value passes through the mapping helper between the
 * business model types and the V1 serializable types: reads deserialize and then map, writes map
 * and then serialize. Two serialization managers are injected. One handles a single
 * V1.InstallationRequest and the other a V1.InstallationRequests collection. Each read first
 * checks that its file exists and returns null, or an empty collection for results, when it does
 * not. CreateInstallationRequest only builds an object in memory; nothing reaches disk until
 * PersistInstallationRequest is called.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using TelroTo.Business.Model.Items;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using V1 = TelroTo.Business.Model.Serialization.InstallationRequests.V1;

namespace TelroTo.Business.Model.Helpers
{
    /// <see cref="IInstallationRequestSerializer"/>
    [ExcludeFromCodeCoverage]
    public class InstallationRequestSerializer : IInstallationRequestSerializer
    {
        /// <summary>
        /// Handles single-request documents, for the request file and also for
        /// DeserializeInstallationResult, which reads the results path.
        /// </summary>
        private readonly ISerializationManager _installationRequestSerializer;

        /// <summary>
        /// Handles the collection shape, used only on the results file by
        /// DeserializeInstallationResults and PersistInstallationResults.
        /// </summary>
        private readonly ISerializationManager _installationRequestsSerializer;

        private readonly IMappingHelper _mappingHelper;

        /// <summary>Initializes a new instance of the <see cref="InstallationRequestSerializer"/> class</summary>
        /// <param name="requestSerializer">The request serializer</param>
        /// <param name="requestsSerializer">The requests serializer</param>
        /// <param name="mappingHelper">The mapping helper</param>
        public InstallationRequestSerializer(ISerializationManager requestSerializer, ISerializationManager requestsSerializer, IMappingHelper mappingHelper)
        {
            _installationRequestSerializer = requestSerializer;
            _installationRequestsSerializer = requestsSerializer;
            _mappingHelper = mappingHelper;
        }

        /// <see cref="IInstallationRequestSerializer.CreateInstallationRequest"/>
        public InstallationRequest CreateInstallationRequest(GpackItems items, bool autoUpdate, Version updateToolVersion = null)
        {
            // A missing version is stored as an empty string rather than null; for example, a
            // Version of 2.1.0 is stored as "2.1.0".
            var updateToolVersionToPersist = updateToolVersion != null ? updateToolVersion.ToString() : string.Empty;
            // SerializationVersion is fixed at 1, matching the V1 types used for every read and
            // write here; the Timestamp is replaced again by PersistInstallationRequest.
            return new InstallationRequest { Timestamp = DateTime.Now, Items = items, SerializationVersion = 1, UpdateToolVersion = updateToolVersionToPersist, AutoUpdate = autoUpdate };
        }

        /// <see cref="IInstallationRequestSerializer.DeleteInstallationRequestFile"/>
        public void DeleteInstallationRequestFile()
        {
            // With no request file present, the method does nothing.
            if (File.Exists(GlobalConstants.InstallationRequestFilePath))
            {
                File.Delete(GlobalConstants.InstallationRequestFilePath);
            }
        }

        /// <see cref="IInstallationRequestSerializer.DeserializeInstallationRequest"/>
        public InstallationRequest DeserializeInstallationRequest()
        {
            // Null means no pending request, so callers must check for it before use.
            if (!File.Exists(GlobalConstants.InstallationRequestFilePath))
            {
                return null;
            }

            var serializable = _installationRequestSerializer.DeserializeFromXml<V1.InstallationRequest>(GlobalConstants.InstallationRequestFilePath);
            return _mappingHelper.Map<V1.InstallationRequest, InstallationRequest>(serializable);
        }

        /// <see cref="IInstallationRequestSerializer.DeserializeInstallationResult"/>
        public InstallationRequest DeserializeInstallationResult()
        {
            // Reads the results path with the single-request serializer and type, while
            // DeserializeInstallationResults reads the same path as a collection.
            if (!File.Exists(GlobalConstants.InstallationResultsFilePath))
            {
                return null;
            }

            var serializable = _installationRequestSerializer.DeserializeFromXml<V1.InstallationRequest>(GlobalConstants.InstallationResultsFilePath);
            return _mappingHelper.Map<V1.InstallationRequest, InstallationRequest>(serializable);
        }

        /// <see cref="IInstallationRequestSerializer.DeserializeInstallationResults"/>
        public InstallationRequests DeserializeInstallationResults()
        {
            if (!File.Exists(GlobalConstants.InstallationResultsFilePath))
            {
                // A missing results file gives an empty collection instead of null, so callers can
                // iterate without a null check.
                return new InstallationRequests();
            }

            var serializable = _installationRequestsSerializer.DeserializeFromXml<V1.InstallationRequests>(GlobalConstants.InstallationResultsFilePath);
            return _mappingHelper.Map<V1.InstallationRequests, InstallationRequests>(serializable);
        }

        /// <see cref="IInstallationRequestSerializer.PersistInstallationRequest"/>
        public void PersistInstallationRequest(InstallationRequest installationRequest)
        {
            // The caller's own object is stamped with the current local time before mapping, so
            // the caller also sees the time written to disk.
            installationRequest.Timestamp = DateTime.Now;
            var serializable = _mappingHelper.Map<InstallationRequest, V1.InstallationRequest>(installationRequest);
            _installationRequestSerializer.SerializeToXml(serializable, GlobalConstants.InstallationRequestFilePath);
        }

        /// <see cref="IInstallationRequestSerializer.PersistInstallationResults"/>
        public void PersistInstallationResults(InstallationRequests installationResults)
        {
            var serializable = _mappingHelper.Map<InstallationRequests, V1.InstallationRequests>(installationResults);
            // Uses the collection serializer, which is the same one DeserializeInstallationResults
            // reads this path with.
            _installationRequestsSerializer.SerializeToXml(serializable, GlobalConstants.InstallationResultsFilePath);
        }
    }
}
