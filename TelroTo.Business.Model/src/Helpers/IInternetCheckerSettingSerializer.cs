/*
 * Contract to read and write an InternetCheckerSetting at a given file path.
 */
namespace TelroTo.Business.Model.Helpers
{
    public interface IInternetCheckerSettingSerializer
    {
        InternetCheckerSetting Deserialize(string filePath);

        void Serialize(InternetCheckerSetting parameters, string filePath);
    }
}
