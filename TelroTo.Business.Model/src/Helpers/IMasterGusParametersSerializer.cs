/*
 * Reads and writes MasterGusParameters at a file path, and supplies a default set through a method
 * that takes no path.
 */
namespace TelroTo.Business.Model.Helpers
{
    public interface IMasterGusParametersSerializer
    {
        MasterGusParameters Deserialize(string filePath);

        MasterGusParameters GetDefaultMasterGusParameters();

        void Serialize(MasterGusParameters parameters, string filePath);
    }
}
