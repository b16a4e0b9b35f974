/*
 * Maps an installation location to its configuration subfolder by appending ConfigurationFiles
 * with Path.Combine, without checking that the folder exists.
 */
using TelroTo.Common.Helpers;
using System.IO;

namespace TelroTo.Business.Helpers
{
    public class MobileConfigurationFolderManager : IMobileConfigurationFolderManager, ILantedorConfigurationFolderManager
    {
        private const string DefaultConfigurationLocation = "ConfigurationFiles";

        public string GetConfigurationFolderPath(string installationLocation)
        {
            return Path.Combine(installationLocation, DefaultConfigurationLocation);
        }
    }
}
