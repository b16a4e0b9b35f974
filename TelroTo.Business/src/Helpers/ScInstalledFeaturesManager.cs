/*
 * Exposes three static ScInstalledFeaturesHelper lookups (installed Security Center features,
 * server features and server type) as instance methods that pass each argument straight through.
 * This lets code that takes IScInstalledFeaturesManager reach them.
 */
using System.Collections.Generic;
using TelroTo.Common.Scc.InstalledFeatures;

namespace TelroTo.Business.Helpers
{
    public class ScInstalledFeaturesManager : IScInstalledFeaturesManager
    {
        public IEnumerable<string> GetSecurityCenterInstalledFeatures(string installLocation, List<string> installerFeatures)
        {
            return ScInstalledFeaturesHelper.GetSecurityCenterInstalledFeatures(installLocation, installerFeatures);
        }
        public List<string> GetServerFeatures(string securityCenterInstallationPath, List<string> installedFeatures)
        {
            return ScInstalledFeaturesHelper.GetServerFeatures(securityCenterInstallationPath, installedFeatures);
        }
        public string GetServerType(string securityCenterInstallationPath)
        {
            return ScInstalledFeaturesHelper.GetServerType(securityCenterInstallationPath);
        }
    }
}
