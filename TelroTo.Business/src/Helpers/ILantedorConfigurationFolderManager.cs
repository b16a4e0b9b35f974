namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for a Lantedor configuration folder manager.
    /// </summary>
    public interface ILantedorConfigurationFolderManager
    {
        /// <summary>
        /// Gets the configuration folder path.
        /// </summary>
        /// <param name="installationLocation">The installation location.</param>
        /// <returns>The configuration folder path</returns>
        string GetConfigurationFolderPath(string installationLocation);
    }
}
