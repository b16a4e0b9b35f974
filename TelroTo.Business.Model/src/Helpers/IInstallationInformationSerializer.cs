/*
 * Contract to read an InstallationInformation from a file path and to write one to a path.
 */
using TelroTo.Business.Model.Installation;

namespace TelroTo.Business.Model.Helpers
{
    public interface IInstallationInformationSerializer
    {
        InstallationInformation Deserialize(string filePath);

        void Serialize(InstallationInformation installationInformation, string filePath);
    }
}
