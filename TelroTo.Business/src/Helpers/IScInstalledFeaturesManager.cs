using System.Collections.Generic;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for a SC installed features manager.
    /// </summary>
    public interface IScInstalledFeaturesManager
    {
        /// <summary>
        /// Get the security center installed features.
        /// </summary>
        /// <param name="installLocation">The installation location of the security center</param>
        /// <param name="installerFeatures">Not installed directly features</param>
        /// <returns>the security center installed features</returns>
        IEnumerable<string> GetSecurityCenterInstalledFeatures(string installLocation, List<string> installerFeatures);

        /// <summary>
        /// Append server features to installed features
        /// </summary>
        /// <param name="securityCenterInstallationPath">SC install location</param>
        /// <param name="installedFeatures">installed features</param>
        /// <returns></returns>
        List<string> GetServerFeatures(string securityCenterInstallationPath, List<string> installedFeatures);

        /// <summary>
        /// Get server type
        /// </summary>
        /// <param name="securityCenterInstallationPath">The installation path of security center</param>
        /// <returns>the type of the installation</returns>
        string GetServerType(string securityCenterInstallationPath);
    }
}
