using System.IO;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Configuration files sit in a fixed subfolder of the installation location, as for the
    /// other Lantedor products (see <see cref="MobileConfigurationFolderManager"/>).
    /// </summary>
    public class SecurityCenterConfigurationFolderManager : ISecurityCenterConfigurationFolderManager
    {
        private const string DefaultConfigurationLocation = "ConfigurationFiles";

        public string GetConfigurationFolderPath(string installationLocation)
        {
            return Path.Combine(installationLocation, DefaultConfigurationLocation);
        }
    }
}
