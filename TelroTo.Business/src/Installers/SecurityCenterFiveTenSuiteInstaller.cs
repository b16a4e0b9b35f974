/*
 * Adds SQL Server Express upgrade tracking to the Security Center suite installation. Before
 * installing, it records on disk whether an upgrade is allowed, which SQL Server Express instance
 * the directory or expansion server uses, and that instance's version. If that record already
 * exists, it is loaded instead of being recreated. After a completed installation the record is
 * reloaded and compared with the live instance name and version, and a success or failure detail
 * is added to the item. The record is deleted once the installation has completed or failed. The
 * database arguments add the automatic backup flag unless backups are disabled.
 */
namespace TelroTo.Business.Installers
{
    using Common;
    using Common.Constants;
    using Common.Exceptions;
    using Common.Helpers;
    using Common.Logging;
    using Common.Resources;
    using TelroTo.Common.Exceptions.Faults;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Lantedor.Diagnostics.Logging;
    using TelroTo.Business.Configurations;
    using TelroTo.Business.Helpers;
    using TelroTo.Business.Model;
    using TelroTo.Business.Model.Helpers;
    using TelroTo.Business.Model.Installation;
    using TelroTo.Business.Model.Items;
    using System.IO;

    /// <summary>
    /// Security Center 5.10 suite installer.
    /// </summary>
    public class SecurityCenterFiveTenSuiteInstaller : SecurityCenterSuiteInstaller
    {
        #region Members

        /// <summary>
        /// Pre-installation snapshot of the SQL Server Express state, set by
        /// SetSqlServerExpressUpgradeInformation or TryLoadInstallationInformation. It stays null
        /// when no record was written or loaded, and then post-installation verification is
        /// skipped.
        /// </summary>
        private SecurityCenterFiveTenSuiteInstallationInformation _securityCenterFiveTenSuiteInstallationInformation;
        /// <summary>
        /// Used only by GetCurrentSqlServerExpressInstance, to find which Security Center features
        /// are installed in the product folder.
        /// </summary>
        private IScInstalledFeaturesManager _scInstalledFeaturesManager;

        #endregion

        /// <inheritdoc />
        protected override string InstallationPath
        {
            get
            {
                // Read from the registry on every access, so the path follows whichever product
                // currently matches ProductNameRegex; FirstOrDefault yields null when nothing
                // matches.
                string sc510ProductName = RegistryManager.GetProductNamesByProductNameRegex(ProductNameRegex).FirstOrDefault();
                return GetRootInstallationPathFromDisplayName(sc510ProductName);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityCenterFiveTenSuiteInstaller"/> class.
        /// </summary>
        /// <param name="gpackItem"> The GPACK item. </param>
        /// <param name="processManager"> The process manager. </param>
        /// <param name="gpackManager"> The GPACK manager. </param>
        /// <param name="registryManager"> The registry manager. </param>
        /// <param name="securityCenterConfigurationManager"> The Security Center configuration Manager. </param>
        /// <param name="scRestManager"> The Security Center REST Manager. </param>
        /// <param name="logHelperFactory"> The LogHelper Factory</param>
        /// <param name="updaterServiceParameters"> The Parameters file </param>
        /// <param name="installationInformationSerializer"> The installation information serializer </param>
        /// <param name="securityCenterConfigurationFolderManager"> The security center configuration manager </param>
        /// <param name="scInstalledFeaturesManager"> The Security Center installed features manager. </param>
        public SecurityCenterFiveTenSuiteInstaller(GpackItem gpackItem, IProcessManager processManager, IGpackManager gpackManager,
            IRegistryManager registryManager, ISecurityCenterConfigurationManager securityCenterConfigurationManager, 
            IScRestManager scRestManager, ILogHelperFactory logHelperFactory, IUpdaterServiceParameters updaterServiceParameters,
            IInstallationInformationSerializer installationInformationSerializer, ISecurityCenterConfigurationFolderManager securityCenterConfigurationFolderManager,
            IScInstalledFeaturesManager scInstalledFeaturesManager)
            : base(gpackItem, processManager, gpackManager, registryManager, securityCenterConfigurationManager,
                scRestManager, logHelperFactory, updaterServiceParameters, installationInformationSerializer, securityCenterConfigurationFolderManager)
        {
            // Stored without a null check; it is first used during pre-installation, when the SQL
            // Server Express instance is looked up.
            _scInstalledFeaturesManager = scInstalledFeaturesManager;
        }

        /// <inheritdoc />
        public override void PerformPreInstallationTasks()
        {
            // The base pre-installation tasks run first. If they throw,
            // SetSqlServerExpressUpgradeInformation is skipped.
            try
            {
                base.PerformPreInstallationTasks();
                SetSqlServerExpressUpgradeInformation();
            }
            catch (CustomException exception)
            {
                // A CustomException is logged and rethrown, so the caller sees the
                // pre-installation failure.
                Logger.TraceError(exception, CommonResources.STE_LOG_FAILED_PRE_INSTALLATION_STEPS);
                throw;
            }
            catch (Exception e)
            {
                // Any other exception is logged and swallowed, so installation continues without
                // an upgrade snapshot.
                Logger.TraceError(e, CommonResources.STE_LOG_FAILED_PRE_INSTALLATION_STEPS);
            }
        }

        /// <inheritdoc />
        public override void PerformPostInstallationTasks(InstallationProgress installationState)
        {
            base.PerformPostInstallationTasks(installationState);
            // Reloads the record from disk when the file exists, replacing any in-memory snapshot
            // with the persisted one.
            TryLoadInstallationInformation();

            try
            {
                // Verification runs only for a completed installation whose snapshot says the
                // upgrade was allowed.
                if (installationState == InstallationProgress.Completed && _securityCenterFiveTenSuiteInstallationInformation != null && _securityCenterFiveTenSuiteInstallationInformation.AllowSqlServerExpressUpgrade)
                {
                    // Throws InvalidOperationException when an instance or version is missing;
                    // that is caught below, logged, and no detail is added.
                    if (HasSqlServerExpressInstanceUpgraded())
                    {
                        Logger.TraceInformation("Successfully upgraded to SQL Server 2019 Express");
                        Item.AddDetail(string.Format(CommonResources.STE_MESSAGE_SQL_SERVER_EXPRESS_UPGRADE_SUCCESS, _securityCenterFiveTenSuiteInstallationInformation.CurrentSqlServerExpressInstance));
                        // On a confirmed upgrade the installation information file is deleted
                        // here before the method returns.
                        DeleteInstallationInformation(typeof(SecurityCenterFiveTenSuiteInstallationInformation));
                        // Returning skips the deletion block below, which is not needed because
                        // the record was just deleted.
                        return;
                    }
                    else
                    {
                        Logger.TraceInformation("Unable to upgrade to SQL Server 2019 Express");
                        // Reached when the instance name changed or the version did not increase.
                        Item.AddDetail(CommonResources.STE_MESSAGE_SQL_SERVER_EXPRESS_UPGRADE_FAILURE);
                    }
                }
            }
            catch (InvalidOperationException exception)
            {
                // The verification exceptions are logged and not rethrown, so the cleanup below
                // still runs.
                Logger.TraceError(exception, "Unable to verify if the upgrade to SQL Server 2019 Express was successful. Instances or versions were not found.");
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, CommonResources.STE_LOG_POST_INSTALLATION_STEPS_FAILED);
            }

            // For any other state the record stays on disk, so a later post-installation call
            // loads the same pre-installation values.
            if (installationState == InstallationProgress.Completed ||
                installationState == InstallationProgress.Failed)
            {
                DeleteInstallationInformation(typeof(SecurityCenterFiveTenSuiteInstallationInformation));
            }
        }

        /// <inheritdoc />
        protected override IEnumerable<string> GetDatabaseArguments()
        {
            // Without an item version, no database arguments are produced, and the backup setting
            // is not checked.
            if (Item?.Version == null)
            {
                return new List<string>();
            }

            if (UpdaterServiceParameters.IsDatabaseAutomaticBackupDisabled)
            {
                Logger.TraceInformation(CommonResources.STE_LOG_DATABASE_AUTO_BACKUP_SETTING_DISABLED);
                return new List<string>();
            }

            // Auto-backup is the default when a version is known and backups are not disabled.
            return new List<string> { AUTO_BACKUP_DATABASE };
        }

        #region SQL Server Express methods

        /// <summary>
        /// Sets the SQL Server Express upgrade information.
        /// </summary>
        private void SetSqlServerExpressUpgradeInformation()
        {
            try
            {
                // A snapshot is taken only when no record exists. An existing record is loaded
                // instead, which keeps the values captured first.
                if (!File.Exists(GetInstallationInformationFilePath(typeof(SecurityCenterFiveTenSuiteInstallationInformation))))
                {
                    Logger.TraceInformation("SecurityCenterFiveTenSuiteInstallationInformation was not found, persisting on disk");

                    // The instance is looked up only when an upgrade is allowed, and the version
                    // only when the instance is not blank; otherwise both stay null.
                    bool isUpgradeAllowed = _securityCenterConfigurationManager.IsSqlServerExpressUpgradeAllowed();
                    // Uses InstalledVersion, the Security Center version present before
                    // installation. The later check uses Item.Version.
                    string currentSqlServerExpressInstance = isUpgradeAllowed
                        ? GetCurrentSqlServerExpressInstance(Item.InstalledVersion)
                        : null;
                    // GetCurrentSqlServerExpressVersion returns null when the registry read fails,
                    // so the snapshot can hold an instance without a version.
                    Version currentSqlServerExpressVersion = isUpgradeAllowed && !string.IsNullOrWhiteSpace(currentSqlServerExpressInstance)
                        ? GetCurrentSqlServerExpressVersion(currentSqlServerExpressInstance)
                        : null;

                    _securityCenterFiveTenSuiteInstallationInformation = new SecurityCenterFiveTenSuiteInstallationInformation
                    {
                        AllowSqlServerExpressUpgrade = isUpgradeAllowed,
                        CurrentSqlServerExpressInstance = currentSqlServerExpressInstance,
                        CurrentSqlServerExpressVersion = currentSqlServerExpressVersion,
                    };

                    Logger.TraceInformation("Security Center 5.10 Installation Information. Allow SQL Server Express Upgrade is: {0}, SQL Server Express Instance: %%{1}%%, SQL Server Express version is: {2}",
                        isUpgradeAllowed, currentSqlServerExpressInstance, currentSqlServerExpressVersion);

                    // Written to disk so PerformPostInstallationTasks can reload it through
                    // TryLoadInstallationInformation.
                    PersistInstallationInformation(_securityCenterFiveTenSuiteInstallationInformation);
                }
                else
                {
                    // The loaded record becomes the in-memory snapshot; if loading fails, the
                    // field keeps its current value.
                    TryLoadInstallationInformation();
                }
            }
            catch (InvalidOperationException exception)
            {   
                // Thrown by GetCurrentSqlServerExpressInstance on a machine that is neither a
                // directory nor an expansion server. No record is persisted, so the field stays
                // unset and verification is skipped later. Other exceptions reach
                // PerformPreInstallationTasks.
                Logger.TraceError(exception, "Trying to set the SQL Server Express Upgrade installation information of a non-directory, non-expansion server machine.");
            }
        }

        /// <summary>
        /// Loads the persisted record when its file exists; any failure is logged and leaves the
        /// field unchanged.
        /// </summary>
        private void TryLoadInstallationInformation()
        {
            try
            {
                if (File.Exists(GetInstallationInformationFilePath(typeof(SecurityCenterFiveTenSuiteInstallationInformation))))
                {
                    Logger.TraceInformation(CommonResources.STE_LOG_INSTALLATION_INFORMATION_FOUND);
                    // The cast sits inside the try, so a record of another type is logged as a
                    // deserialization failure instead of escaping.
                    _securityCenterFiveTenSuiteInstallationInformation =
                        (SecurityCenterFiveTenSuiteInstallationInformation)GetInstallationInformation(typeof(SecurityCenterFiveTenSuiteInstallationInformation));
                }
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, CommonResources.STE_LOG_FAILED_TO_DESERIALIZE_INSTALLATION_INFORMATION);
            }
        }

        private Version GetCurrentSqlServerExpressVersion(string sqlServerExpressInstance)
        {
            try
            {
                // Any exception from the registry read is logged, and null is returned instead.
                return RegistryManager.GetSqlServerExpressVersion(sqlServerExpressInstance);
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, "Failed to obtain installed SQL Server Express version.");
            }

            return null;
        }

        /// <summary>
        /// Gets the current SQL Server Express instance used by the directory or the expansion server.
        /// </summary>
        /// <param name="securityCenterVersion"> Version of the Security Center whose features are read. </param>
        /// <exception cref="InvalidOperationException"> The machine is neither a directory nor an expansion server. </exception>
        /// <returns> The SQL Server Express instance as a string. </returns>
        private string GetCurrentSqlServerExpressInstance(Version securityCenterVersion)
        {
            // The same display-name pattern is used for features and location; it accepts an
            // optional LTS suffix and surrounding whitespace.
            List<string> currentPackageFeatures = RegistryManager.GetProductFeatures(@"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)*(\s+LTS)?(\s)*$", securityCenterVersion);
            string securityCenterInstallationFolder = RegistryManager.GetProductInstalledLocationByProductNameRegex(@"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)*(\s+LTS)?(\s)*$");

            List<string> currentSecurityCenterInstalledFeatures = _scInstalledFeaturesManager.GetSecurityCenterInstalledFeatures(securityCenterInstallationFolder, currentPackageFeatures).ToList();
            // The directory check comes first, so a machine with both roles uses the directory
            // database server.
            if (IsDirectory(currentSecurityCenterInstalledFeatures))
            {
                string directoryDatabaseServer = _securityCenterConfigurationManager.GetDirectoryDatabaseServer();
                // Keeps the segment after the last separator: "HOST\SQLEXPRESS" gives
                // "SQLEXPRESS", a value without a separator is returned whole, and null stays
                // null.
                return directoryDatabaseServer?.Split(Path.DirectorySeparatorChar).Last();
            }

            if (IsExpansionServer(currentSecurityCenterInstalledFeatures))
            {
                string expansionServerDatabaseServer = _securityCenterConfigurationManager.GetDefaultDatabaseServer();
                return expansionServerDatabaseServer?.Split(Path.DirectorySeparatorChar).Last();
            }

            // Both pre-installation and verification callers catch this exception type.
            throw new InvalidOperationException("Trying to retrieve SQL Server Express instance on a non-directory, non-expansion server machine.");
        }

        /// <summary>
        /// Determines whether the SQL Server Express instance was upgraded.
        /// </summary>
        /// <returns> A boolean value.  </returns>
        /// <exception cref="InvalidOperationException"> Sql Server Express instances or versions are null. </exception>
        private bool HasSqlServerExpressInstanceUpgraded()
        {
            Logger.TraceInformation("SQL Express Upgrade Verification");
            string previousSqlServerExpressInstance = _securityCenterFiveTenSuiteInstallationInformation?.CurrentSqlServerExpressInstance;
            // Features are read for the new item version, while the snapshot was taken using the
            // previously installed version.
            string currentSqlServerExpressInstance = GetCurrentSqlServerExpressInstance(Item.Version);

            Logger.TraceInformation("Previous SQL Server Express instance: %%{0}%%, current SQL Server Express instance: %%{1}%%.",
                previousSqlServerExpressInstance, currentSqlServerExpressInstance);

            // A blank name on either side cannot be compared, so the check throws instead of
            // returning false.
            if (string.IsNullOrWhiteSpace(previousSqlServerExpressInstance) || string.IsNullOrWhiteSpace(currentSqlServerExpressInstance))
            {
                throw new InvalidOperationException("SQL Server Express instances are null.");
            }

            // Names are compared case-insensitively. A changed instance counts as not upgraded,
            // and versions are not read.
            if (!currentSqlServerExpressInstance.Equals(previousSqlServerExpressInstance, StringComparison.InvariantCultureIgnoreCase))
            {
                Logger.TraceInformation("SQL Server Express Instances do not match");
                return false;
            }

            Version previousSqlServerExpressVersion = _securityCenterFiveTenSuiteInstallationInformation?.CurrentSqlServerExpressVersion;
            Version currentSqlServerExpressVersion = GetCurrentSqlServerExpressVersion(currentSqlServerExpressInstance);

            Logger.TraceInformation("Previous SQL Server Express version: {0}, current SQL Server Express version: {1}.",
                previousSqlServerExpressVersion, currentSqlServerExpressVersion);

            if (previousSqlServerExpressVersion == null || currentSqlServerExpressVersion == null)
            {
                throw new InvalidOperationException("SQL Server Express versions are null.");
            }

            // Only a strictly higher version counts: a snapshot of 13.0 and a current 15.0 give
            // true, while equal versions give false.
            return currentSqlServerExpressVersion > previousSqlServerExpressVersion;
        }

        private bool IsExpansionServer(List<string> featuresNames)
        {
            // GetInstallerFeatures maps the installed feature names to installation types.
            var installerFeatures = GetInstallerFeatures(featuresNames);
            return installerFeatures.Contains(SecurityCenterInstallationType.ExpansionServer);
        }


        #endregion
    }
}
