/*
 * Reads and writes UpdaterServiceParameters at a file path, and supplies a default set through a
 * method that takes no path.
 */
namespace TelroTo.Business.Model.Helpers
{
    public interface IUpdaterServiceParametersSerializer
    {
        UpdaterServiceParameters Deserialize(string filePath);

        UpdaterServiceParameters GetDefaultUpdaterServiceParameters();

        void Serialize(UpdaterServiceParameters parameters, string filePath);
    }
}
