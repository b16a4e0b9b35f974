namespace TelroTo.Business.Model.Serialization.UpdateList.V2
{
    /// <summary>
    /// Paths and arguments for running a generic update's setup silently.
    /// </summary>
    public class InstallationInstructions
    {
        public string SetupRelativeFilePath { get; set; }
        public string SilentInstallArguments { get; set; }
        public string InstallationFolderName { get; set; }
    }
}
