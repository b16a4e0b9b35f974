/*
 * Gives the setup file's relative path, the arguments for a silent run, and the installation
 * folder name.
 */
namespace TelroTo.Business.Model.Updates
{
    public class InstallationInstructions
    {
        public string SetupRelativeFilePath { get; set; }

        public string SilentInstallArguments { get; set; }
        
        public string InstallationFolderName { get; set; }
    }
}
