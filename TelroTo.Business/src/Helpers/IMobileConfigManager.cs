namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for a Lantedor configuration manager.
    /// </summary>
    public interface IMobileConfigManager
    {
        /// <summary>
        /// Gets the directory name from the directoryName.cfg file, or the default value when not found.
        /// </summary>
        /// <returns>The original configuration string, or the default value when not found. The default is an empty string.</returns>
        string GetDirectoryNameOrDefault();
    }
}
