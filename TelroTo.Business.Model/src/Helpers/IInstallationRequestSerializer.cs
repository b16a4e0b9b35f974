/*
 * Contract for building, persisting, reading back and deleting installation requests and their
 * results. None of the persist, read or delete methods takes a path, so the implementation decides
 * where they are stored.
 */
using System;
using TelroTo.Business.Model.Items;

namespace TelroTo.Business.Model.Helpers
{
    public interface IInstallationRequestSerializer
    {
        InstallationRequest CreateInstallationRequest(GpackItems items, bool autoUpdate, Version updateToolVersion = null);

        void PersistInstallationRequest(InstallationRequest installationRequest);

        InstallationRequest DeserializeInstallationRequest();

        void PersistInstallationResults(InstallationRequests mInstallationRequest);

        InstallationRequests DeserializeInstallationResults();

        InstallationRequest DeserializeInstallationResult();

        void DeleteInstallationRequestFile();
    }
}
