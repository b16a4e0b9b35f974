using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TelroTo.Common.Scc.InstalledFeatures
{
    /// <summary>
    /// What parts of Security Center are installed in an installation folder. The installer's
    /// features come from the product's registry entry; whether the server part is there is seen
    /// from the server's configuration files (ConfigurationFiles\LantedorServer.gconfig, and
    /// Directory.gconfig for a server that also hosts the directory).
    /// </summary>
    public static class ScInstalledFeaturesHelper
    {
        private const string ConfigurationFolder = "ConfigurationFiles";
        private const string ServerConfigurationFile = "LantedorServer.gconfig";
        private const string DirectoryConfigurationFile = "Directory.gconfig";

        /// <summary>The installer features, with the server features added when a server is installed.</summary>
        public static IEnumerable<string> GetSecurityCenterInstalledFeatures(string installLocation, List<string> installerFeatures)
        {
            return GetServerFeatures(installLocation, (installerFeatures ?? new List<string>()).ToList());
        }

        /// <summary>Appends "Server" (and "Directory" for a directory server) when the server's configuration is in the folder.</summary>
        public static List<string> GetServerFeatures(string securityCenterInstallationPath, List<string> installedFeatures)
        {
            var features = (installedFeatures ?? new List<string>()).ToList();
            if (!HasConfigurationFile(securityCenterInstallationPath, ServerConfigurationFile))
                return features;

            AddOnce(features, SecurityCenterInstallationType.Server.ToString());
            if (HasConfigurationFile(securityCenterInstallationPath, DirectoryConfigurationFile))
                AddOnce(features, SecurityCenterInstallationType.Directory.ToString());
            return features;
        }

        /// <summary>
        /// AllMerged for a server hosting the directory, ExpansionServer for a server without it,
        /// Client when no server is installed, and empty when the folder is unknown.
        /// </summary>
        public static string GetServerType(string securityCenterInstallationPath)
        {
            if (string.IsNullOrWhiteSpace(securityCenterInstallationPath) || !Directory.Exists(securityCenterInstallationPath))
                return string.Empty;
            if (!HasConfigurationFile(securityCenterInstallationPath, ServerConfigurationFile))
                return SecurityCenterInstallationType.Client.ToString();
            return HasConfigurationFile(securityCenterInstallationPath, DirectoryConfigurationFile)
                ? SecurityCenterInstallationType.AllMerged.ToString()
                : SecurityCenterInstallationType.ExpansionServer.ToString();
        }

        private static bool HasConfigurationFile(string installationPath, string fileName)
        {
            return !string.IsNullOrWhiteSpace(installationPath)
                   && File.Exists(Path.Combine(installationPath, ConfigurationFolder, fileName));
        }

        private static void AddOnce(List<string> features, string feature)
        {
            if (!features.Any(f => string.Equals(f, feature, StringComparison.OrdinalIgnoreCase)))
                features.Add(feature);
        }
    }
}
