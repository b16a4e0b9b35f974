/*
 * Finds the Security Center Mobile Server installation folder through the registry, reads
 * ServerConfig.xml there and returns its Configuration/SecurityCenter/Directory value. A missing
 * folder, a missing file, an unloadable document or any exception yields an empty string instead.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using TelroTo.Common;
using TelroTo.Common.Helpers;

namespace TelroTo.Business.Helpers
{
    public class MobileConfigManager : IMobileConfigManager
    {
        private readonly IXmlManager _xmlManager;
        private readonly IRegistryManager _registryManager;

        public MobileConfigManager(IXmlManager xmlManager, IRegistryManager registryManager)
        {
            _registryManager = registryManager;
            _xmlManager = xmlManager;
        }

        public string GetDirectoryNameOrDefault()
        {
            try
            {
                string installationFolder = GetInstallationFolder();
                if (!string.IsNullOrEmpty(installationFolder))
                {
                    return GetDirectoryName(installationFolder);
                }

            }
            catch (Exception e)
            {
                // Exceptions from the registry or from XML reading are logged as warnings and then
                // mapped to the same empty result as a missing installation.
                Trace.TraceWarning($@"An error occurred while getting directory name{Environment.NewLine}Exception:{string.Format("{0}{1}", Environment.NewLine, e)}");
            }

            return string.Empty;
        }

        private string GetInstallationFolder()
        {
            // Uses the same name pattern as the mobile server entry in InstalledSoftwareManager's
            // updatable table, so both recognise the same registry entries.
            return _registryManager.GetProductInstalledLocationByProductNameRegex(@"^(\s)*Lantedor\S*\sSecurity\sCenter\sMobile\sServer\s\d+\.\d+(\s)*$");
        }

        private string GetDirectoryName(string installedFolder)
        {
            string configurationFilePath = Path.Combine(installedFolder, "ServerConfig.xml");

            if (File.Exists(configurationFilePath))
            {
                XDocument xmlConfiguration = _xmlManager.Load(configurationFilePath);
                if (xmlConfiguration != null)
                {
                    return _xmlManager.GetNodeValue(xmlConfiguration, "Configuration/SecurityCenter/Directory");
                }
            }

            return string.Empty;
        }
    }
}
