/*
 * Declares configuration-manager contracts. The base contract only accepts a string-to-string map
 * of additional information. Two contracts extend it: the Security Center one adds version-aware
 * information, a configuration check, SQL Server Express upgrade permission, writing the
 * information to disk and database server lookups, and the updater one adds a parameterless
 * information query.
 */
using System;
using System.Collections.Generic;
using TelroTo.Common;

namespace TelroTo.Business.Configurations
{
    public interface ISecurityCenterConfigurationManager : IConfigurationManager
    {
        IEnumerable<String> GetAdditionnalInformation(Version versionToInstall);

        Boolean IsSqlServerExpressUpgradeAllowed();

        Boolean ValidateConfiguration();

        IEnumerable<String> LoadCurrentConfiguration(
            SecurityCenterInstallationType configuration);

        void PersistAdditionnalInformationOnDisk();

        String GetDefaultDatabaseServer();

        String GetDirectoryDatabaseServer();
    }

    public interface IUpdaterServiceConfigurationManager : IConfigurationManager
    {
        IEnumerable<String> GetAdditionnalInformation();
    }


    /// <summary>
    /// The interface for the configuration manager.
    /// </summary>
    public interface IConfigurationManager
    {
        /// <summary>
        /// Sets the additionnal information.
        /// </summary>
        /// <param name="additionnalInformation">The additionnal information.</param>
        void SetAdditionnalInformation(IDictionary<String, String> additionnalInformation);
    }
}
