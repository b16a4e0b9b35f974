/*
 * Builds and runs the silent command line that upgrades an installed Security Center suite, and
 * checks its compatibility packs. The installed features are read from the registry for the
 * product matching SC_PRODUCT_NAME_REGEX, mapped to installer feature types, and turned into an
 * /ISFeatureInstall list plus extra properties. Before installation, PerformPreInstallationTasks
 * records the compatibility pack versions already installed in a persisted
 * installation-information file, held in _securityCenterSuiteInstallationInformation. InstallItem
 * uses that record to add newer bundled packs to the feature list. PerformPostInstallationTasks
 * compares the result with the bundled versions and then deletes the record. The pre-installation
 * tasks must therefore run before InstallItem.
 */
using TelroTo.Common.Scc.InstalledFeatures;
using System;
using System.Collections.Generic;
using System.Linq;
using TelroTo.Common.Constants;
using TelroTo.Business.Configurations;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Exceptions.Faults;
using TelroTo.Business.Helpers;
using TelroTo.Common;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Installation;
using TelroTo.Business.Model.Helpers;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Business.Model.Items;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Resources;

namespace TelroTo.Business.Installers
{
    public class SecurityCenterSuiteInstaller : SecurityCenterSrInstaller
    {
        /// <summary>
        /// Placeholders: {0} is the space-joined installer options, {1} the installation log folder
        /// and {2} the debug log file, filled in GetInstallerArguments.
        /// </summary>
        private const string SUITE_INSTALLER_DEFAULT_ARGUMENTS = "/log\"{1}\" /silent {0} /debuglog\"{2}\"";
        private const string FEATURE_INSTALL_OPTION = "/ISFeatureInstall={0}";
        private const string SERVER_TYPE_FORMAT = "SERVER_TYPE={0}";
        private const string COMPACT_FORMAT = "COMPACT={0}";
        private const string PRODUCT_UPDATES_ENABLED = "PRODUCT_UPDATES={0}";
        private const string SC_PRODUCT_NAME_REGEX = "^(\\s)*Lantedor\\S*\\sSecurity\\sCenter\\s\\d+\\.\\d+(\\s)*(\\s+LTS)?(\\s)*$";

        private const string COMP_PACK_COMMON_FEATURE = "CompPacks";
        private const String COMP_PACK_FEATURE_46 = "CompPack46";
        private const String COMP_PACK_FEATURE_47 = "CompPack47";
        private const String COMP_PACK_FEATURE_48 = "CompPack48";

        private const String COMP_PACK_FOLDER_NAME_46 = "Lantedor Omnicast 4.6 Compatibility Package";
        private const String COMP_PACK_FOLDER_NAME_47 = "Lantedor Omnicast 4.7 Compatibility Package";
        private const String COMP_PACK_FOLDER_NAME_48 = "Lantedor Omnicast 4.8 Compatibility Package";
        private const String COMP_PACK_INSTALLER_FILENAME_46 = "Lantedor Omnicast 4.6 Compatibility Package.msi";
        private const String COMP_PACK_INSTALLER_FILENAME_47 = "Lantedor Omnicast 4.7 Compatibility Package.msi";
        private const String COMP_PACK_INSTALLER_FILENAME_48 = "Lantedor Omnicast 4.8 Compatibility Package.msi";

        /// <summary>
        /// Loaded from or persisted to the installation-information file; stays null when that file
        /// never existed or could not be read, and then no compatibility packs are added or
        /// validated.
        /// </summary>
        private SecurityCenterSuiteInstallationInformation _securityCenterSuiteInstallationInformation;

        protected override string SecurityCenterInstallerFileName => "Security Center Setup.exe";
        protected override string InstallerFolder => "SC Packages";
        protected override string SecurityCenterArguments => SUITE_INSTALLER_DEFAULT_ARGUMENTS;

        protected override string InstallerArguments
        {
            get
            {
                // The installed version is needed to look up the product's registered features, so
                // an item without one cannot be applied.
                if (Item.InstalledVersion == null)
                {
                    throw new NotApplicableGpackException(
                        CommonResources.STE_FAILURE_GSC_UPDATE_INVALID_GPACK_ITEM,
                        new NotApplicableGpackFault(CommonResources.STE_FAILURE_GSC_UPDATE_INVALID_GPACK_ITEM));
                }

                // The registry features of the installed product are converted into installed
                // feature names, which are what GetInstallerArguments expects.
                var installerFeatures = RegistryManager.GetProductFeatures(SC_PRODUCT_NAME_REGEX, Item.InstalledVersion);

                var installedScFeatures = ScInstalledFeaturesHelper.GetSecurityCenterInstalledFeatures(
                    RegistryManager.GetProductInstalledLocationByProductNameRegex(SC_PRODUCT_NAME_REGEX),
                    installerFeatures).ToList();
                return GetInstallerArguments(installedScFeatures);
            }
        }

        protected override string GetInstallerArguments(List<string> featureNames)
        {
            // The names are mapped to feature types, which drive both the /ISFeatureInstall list
            // and the extra properties, and the chosen features are recorded on the item for
            // reporting.
            var serverFeatures = GetInstallerFeatures(featureNames);
            var installerOptions = GetInstallerOptions(serverFeatures);
            Item.AddDetail(null, "Installation:Installing features: " + string.Join(",", serverFeatures));
            // Example: options "A B" give /log"<log folder>" /silent A B /debuglog"<debug log
            // path>".
            return string.Format(SecurityCenterArguments, string.Join(" ", installerOptions), InstallationLogFolderPath, DebugLogFilePath);
        }

        protected override string InstallDirectoryArgument => "ISInstallDir=\"{0}\"";

        public SecurityCenterSuiteInstaller(GpackItem gpackItem, IProcessManager processManager, IGpackManager gpackManager,
            IRegistryManager registryManager, ISecurityCenterConfigurationManager securityCenterConfigurationManager,
            IScRestManager scRestManager, ILogHelperFactory logHelperFactory, IUpdaterServiceParameters updaterServiceParameters,
            IInstallationInformationSerializer installationInformationSerializer,
            ISecurityCenterConfigurationFolderManager securityCenterConfigurationFolderManager)
            : base(gpackItem, processManager, gpackManager, registryManager, securityCenterConfigurationManager, scRestManager, logHelperFactory,
                updaterServiceParameters, installationInformationSerializer, securityCenterConfigurationFolderManager)
        {
        }

        internal override List<string> GetInstallerOptions(List<SecurityCenterInstallationType> installerFeatures)
        {
            // Suite-specific properties are appended after whatever the base installer produces.
            var result = base.GetInstallerOptions(installerFeatures);

            if (installerFeatures.Contains(SecurityCenterInstallationType.EngineWatchdog))
            {
                // An engine-with-watchdog selection is expressed to the suite installer as an
                // expansion server type.
                result.Add(String.Format(SERVER_TYPE_FORMAT, "Expansion"));
            }

            //Add compact mode if needed
            if (UpdaterServiceParameters.CurrentSecurityCenterMode == SecurityCenterMode.Lite)
            {
                // Lite mode is passed as COMPACT=1; in other modes no COMPACT property is sent.
                result.Add(String.Format(COMPACT_FORMAT, 1));
            }

            // bool.ToString gives "True" or "False", lowered here, so an enabled background check
            // yields PRODUCT_UPDATES=true.
            result.Add(String.Format(PRODUCT_UPDATES_ENABLED, (!UpdaterServiceParameters.IsBackgroundCheckDisabled).ToString().ToLower()));
            
            //Agree to License Agreement
            result.Add(AGREE_TO_LICENSE);

            return result;
        }

        /// <summary>
        /// Example: {EngineWatchdog, MediaCore, MediaRouting} gives
        /// /ISFeatureInstall=Engine,MediaCore,MediaRouting,Media.
        /// </summary>
        protected override string GetAddLocalArguments(ICollection<SecurityCenterInstallationType> installerFeatures)
        {
            var installUnit = new List<string>();
            // Engine and EngineWatchdog both map to the single Engine feature; the watchdog
            // distinction goes through SERVER_TYPE instead.
            if (installerFeatures.Contains(SecurityCenterInstallationType.Engine) || installerFeatures.Contains(SecurityCenterInstallationType.EngineWatchdog))
            {
                installUnit.Add(SecurityCenterInstallationType.Engine.ToString());
            }
            bool hasMediaCore = installerFeatures.Contains(SecurityCenterInstallationType.MediaCore);
            bool hasMediaRouting = installerFeatures.Contains(SecurityCenterInstallationType.MediaRouting);
            if (hasMediaCore)
            {
                installUnit.Add(SecurityCenterInstallationType.MediaCore.ToString());
            }
            if (hasMediaRouting)
            {
                installUnit.Add(SecurityCenterInstallationType.MediaRouting.ToString());
            }
            // The combined Media feature is added only when both media parts are present.
            if (hasMediaCore && hasMediaRouting)
            {
                installUnit.Add(SecurityCenterInstallationType.Media.ToString());
            }
            if (installerFeatures.Contains(SecurityCenterInstallationType.AnalyticsService))
            {
                installUnit.Add(SecurityCenterInstallationType.AnalyticsService.ToString());
                // AutoTagging and the two object detection features are sub-features of
                // AnalyticsService and are dropped when AnalyticsService is absent.
                if (installerFeatures.Contains(SecurityCenterInstallationType.AutoTagging))
                {
                    installUnit.Add(SecurityCenterInstallationType.AutoTagging.ToString());
                }

                if (installerFeatures.Contains(SecurityCenterInstallationType.TycoAvigilonObjectDetection))
                {
                    installUnit.Add(SecurityCenterInstallationType.TycoAvigilonObjectDetection.ToString());
                }

                if (installerFeatures.Contains(SecurityCenterInstallationType.LantedorObjectDetection))
                {
                    installUnit.Add(SecurityCenterInstallationType.LantedorObjectDetection.ToString());
                }
            }

            return String.Format(FEATURE_INSTALL_OPTION, string.Join(",", installUnit));
        }

        public override void PerformPreInstallationTasks()
        {
            // The compact registry key is set before the compatibility pack versions are recorded.
            // CustomException failures are logged and rethrown to stop the installation. Any other
            // failure is only logged, and the installation goes on without that step.
            try
            {
                base.PerformPreInstallationTasks();
                CreateScCompactRegistryKeyIfNeeded();
                //Identify current Compatibility Pack versions on server before upgrade.
                SetCurrentCompatibilityPackVersions();                
            }
            catch (CustomException exception)
            {
                Logger.TraceError(exception, CommonResources.STE_LOG_FAILED_PRE_INSTALLATION_STEPS);
                throw;
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, CommonResources.STE_LOG_FAILED_PRE_INSTALLATION_STEPS);
            }
        }

        public override InstallationProgress InstallItem()
        {
            // The steps run in a fixed order: extract, confirm the installer exists, wait for or
            // reject other installations, close programs, then prepare the log folder.
            Logger.TraceInformation(CommonResources.STE_LOG_COMMUNICATION_REST_INTERRUPTED);
            ExtractItem();
            ValidateInstallerFileExistence();
            CheckForOngoingInstallations();
            CloseProgramsBeforeInstallation();
            CreateInstallationLogFolder();

            // Empty unless the pre-installation record lists packs for which a newer bundled
            // version exists; in that case the feature list also carries the pack features.
            var compPacksToInstall = GetCompPackVersionsToInstall();
            string installerArguments = compPacksToInstall.Any() ? GetInstallArgumentsWithCompPacks(compPacksToInstall) : InstallerArguments;

            // Only the logged copy has sensitive data hidden; the process receives the arguments
            // unchanged.
            Logger.TraceInformation(CommonResources.STE_LOG_STATING_INSTALLATION_WITH_ARGS, HideSensitiveDataInInstallationArguments(installerArguments));
            var result = ProcessManager.StartProcess(InstallerPath, installerArguments, TimeToWait, true);
            return ManageInstallerExitCode(result);
        }

        public override void PerformPostInstallationTasks(InstallationProgress installationState)
        {
            base.PerformPostInstallationTasks(installationState);
            // The record is reloaded from disk if the file exists, so the check below uses what
            // was persisted before installation.
            TryLoadInstallationInformation();

            try
            {
                // Validate if compatibility pack validation failed
                if (installationState == InstallationProgress.Succeeded)
                {
                    var compPacksBeforeInstall = _securityCenterSuiteInstallationInformation?.CompPackBeforeInstallVersions;
                    if (compPacksBeforeInstall == null)
                        return;

                    Logger.TraceDebug(CommonResources.STE_LOG_CPACK_VALIDATION);

                    var currentCompPacks = GetCurrentCompatibilityPackVersions();
                    var latestAvailableCompPacks = GetLatestAvailableCompPacksVersions();

                    // Each pack version installed before the upgrade is matched by major and minor
                    // number against the bundled and the now-installed versions, and a shortfall
                    // is logged and added to the item's details.
                    foreach (var oldVersion in compPacksBeforeInstall)
                    {
                        var newVersion = latestAvailableCompPacks.SingleOrDefault(available => oldVersion.Major == available.Major && oldVersion.Minor == available.Minor);
                        var newInstalledVersion = currentCompPacks.SingleOrDefault(installed => oldVersion.Major == installed.Major && oldVersion.Minor == installed.Minor);

                        Logger.TraceDebug(CommonResources.STE_LOG_CPACK_SPECIFIC_VALIDATION, oldVersion, newVersion, newInstalledVersion);

                        // Example: before 4.7.100, bundled 4.7.200 and installed now 4.7.100
                        // reports a failed pack upgrade.
                        if (newInstalledVersion < newVersion)
                        {
                            var errorMessage = string.Format(CommonResources.STE_FAILURE_UPGRADE_COMPATIBILITY_PACKS_FORMAT, oldVersion, newVersion, newInstalledVersion);
                            Logger.TraceError(errorMessage);
                            Item.AddDetail(errorMessage);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Validation failures are only logged, so the deletion step below still runs.
                Logger.TraceError(exception, CommonResources.STE_LOG_POST_INSTALLATION_STEPS_FAILED);
            }


            // For any other state the file is kept, and SetCurrentCompatibilityPackVersions later
            // loads it instead of recording the versions again.
            if (installationState == InstallationProgress.Succeeded || installationState == InstallationProgress.Failed)
            {
                DeleteInstallationInformation(typeof(SecurityCenterSuiteInstallationInformation));
            }
        }

        private List<Version> GetCurrentCompatibilityPackVersions()
        {
            try
            {
                var installOperations = new InstallOperations(LogHelperFactory);
                // Keeps registered applications flagged as compatibility packs and parses each
                // DisplayVersion. Version parsing throws on a malformed string, so one bad entry
                // makes the whole result an empty list.
                return installOperations.GetRegisteredAppInfo()
                    .Where((RegisteredApp app) =>
                    {
                        return app.IsCompatibilityPack;
                    })
                    .Select(x => new Version(x.DisplayVersion)).ToList();
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, CommonResources.STE_LOG_FAILED_GET_INSTALLED_SC_CU_VERSIONS);
                return new List<Version>();
            }
        }

        private List<Version> GetLatestAvailableCompPacksVersions()
        {
            List<Version> listVersions = new List<Version>();

            // The paths point at the pack installers inside the extracted package, so the package
            // must be extracted before this runs. The list always holds three entries, in 4.6, 4.7
            // and 4.8 order.
            var compPack46InstallerPath = System.IO.Path.Combine(GlobalConstants.ExtractSecurityCenterFolderPath, InstallerFolder, COMP_PACK_FOLDER_NAME_46, COMP_PACK_INSTALLER_FILENAME_46);
            var compPack47InstallerPath = System.IO.Path.Combine(GlobalConstants.ExtractSecurityCenterFolderPath, InstallerFolder, COMP_PACK_FOLDER_NAME_47, COMP_PACK_INSTALLER_FILENAME_47);
            var compPack48InstallerPath = System.IO.Path.Combine(GlobalConstants.ExtractSecurityCenterFolderPath, InstallerFolder, COMP_PACK_FOLDER_NAME_48, COMP_PACK_INSTALLER_FILENAME_48);

            listVersions.Add(RegistryManager.GetProductVersionByInstallerLocation(compPack46InstallerPath));
            listVersions.Add(RegistryManager.GetProductVersionByInstallerLocation(compPack47InstallerPath));
            listVersions.Add(RegistryManager.GetProductVersionByInstallerLocation(compPack48InstallerPath));

            return listVersions;

        }

        private string MapCompPackToFeatureString(Version fullVersion)
        {
            var compPackMappings = new Dictionary<Version, string>
            {
                { new Version(4, 6), COMP_PACK_FEATURE_46 },
                { new Version(4, 7), COMP_PACK_FEATURE_47 },
                { new Version(4, 8), COMP_PACK_FEATURE_48 }
            };

            // Extract only Major and Minor for the key
            var versionKey = new Version(fullVersion.Major, fullVersion.Minor);

            if (!compPackMappings.TryGetValue(versionKey, out var featureString))
            {
                return null;
            }

            return featureString;
        }

        private string GetInstallArgumentsWithCompPacks(IEnumerable<Version> compPacks)
        {
            if (Item.InstalledVersion == null)
            {
                throw new NotApplicableGpackException(
                    CommonResources.STE_FAILURE_GSC_UPDATE_INVALID_GPACK_ITEM,
                    new NotApplicableGpackFault(CommonResources.STE_FAILURE_GSC_UPDATE_INVALID_GPACK_ITEM));
            }
            // Evaluated lazily, when AddRange below enumerates it.
            var compPackFeatureNames = compPacks.Select(MapCompPackToFeatureString);

            var installerFeatures = RegistryManager.GetProductFeatures(SC_PRODUCT_NAME_REGEX, Item.InstalledVersion);

            var installedScFeatures = ScInstalledFeaturesHelper.GetSecurityCenterInstalledFeatures(
                RegistryManager.GetProductInstalledLocationByProductNameRegex(SC_PRODUCT_NAME_REGEX),
                installerFeatures)
                .ToList();

            // The common pack feature is added once alongside each version-specific pack feature.
            installedScFeatures.Add(COMP_PACK_COMMON_FEATURE);

            installedScFeatures.AddRange(compPackFeatureNames);

            return GetInstallerArguments(installedScFeatures);
        }


        internal void CreateScCompactRegistryKeyIfNeeded()
        {
            // Create 'SC_COMPACT' registry key else throw an exception
            try
            {
                // Applies only in Lite mode. The key setter's false result becomes an exception
                // here, and the catch blocks below decide whether it is rethrown or only logged.
                if (UpdaterServiceParameters.CurrentSecurityCenterMode == SecurityCenterMode.Lite && !RegistryManager.SetScCompactRegistryKey())
                {
                    throw new InstallationPreparationException(CommonResources.STE_LOG_SET_COMPACT_REGISTRY_KEY_FAILED, new InstallationPreparationFault(CommonResources.STE_LOG_SET_COMPACT_REGISTRY_KEY_FAILED));
                }
            }
            catch (CustomException exception)
            {
                Logger.TraceError(exception, CommonResources.STE_LOG_SET_COMPACT_REGISTRY_KEY_FAILED);
                throw;
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, CommonResources.STE_LOG_SET_COMPACT_REGISTRY_KEY_FAILED);
            }
        }

        private IList<Version> GetCompPackVersionsToInstall()
        {
            // Set by the pre-installation tasks; when null, nothing extra is installed and
            // InstallItem falls back to the plain InstallerArguments.
            var compPacksBeforeInstall = _securityCenterSuiteInstallationInformation?.CompPackBeforeInstallVersions;
            if (compPacksBeforeInstall != null)
            {
                var latestAvailableCompPacks = GetLatestAvailableCompPacksVersions();

                var compPacksToInstall = new List<Version>();
                foreach (var installedVersion in compPacksBeforeInstall)
                {
                    // Obtain corresponding CompPack from gpack downloaded 
                    var compPackToInstall = latestAvailableCompPacks.SingleOrDefault(x => x.Major == installedVersion.Major && x.Minor == installedVersion.Minor);

                    // Only strictly newer bundled versions qualify. Example: installed 4.7.100 and
                    // bundled 4.7.200 adds 4.7.200, while an equal bundled version adds nothing.
                    if (compPackToInstall != null && compPackToInstall > installedVersion)
                    {
                        compPacksToInstall.Add(compPackToInstall);
                    }
                }
                return compPacksToInstall;
            }
            return new List<Version>();
        }

        private void SetCurrentCompatibilityPackVersions()
        {
            // The installed versions are captured only when no record exists yet. Once written,
            // the record keeps the versions from the first pass and is loaded instead of being
            // overwritten.
            if (!System.IO.File.Exists(GetInstallationInformationFilePath(typeof(SecurityCenterSuiteInstallationInformation))))
            {
                Logger.TraceInformation(CommonResources.STE_LOG_INSTALLATION_INFORMATION_NOT_FOUND);
                _securityCenterSuiteInstallationInformation = new SecurityCenterSuiteInstallationInformation
                {
                    CompPackBeforeInstallVersions = GetCurrentCompatibilityPackVersions()
                };
                PersistInstallationInformation(_securityCenterSuiteInstallationInformation);
            }
            else
            {
                TryLoadInstallationInformation();
            }
        }

        private void TryLoadInstallationInformation()
        {
            try
            {
                // If the file is missing or cannot be deserialized, the field keeps its previous
                // value.
                if (System.IO.File.Exists(GetInstallationInformationFilePath(typeof(SecurityCenterSuiteInstallationInformation))))
                {
                    Logger.TraceInformation(CommonResources.STE_LOG_INSTALLATION_INFORMATION_FOUND);
                    _securityCenterSuiteInstallationInformation =
                        (SecurityCenterSuiteInstallationInformation)GetInstallationInformation(typeof(SecurityCenterSuiteInstallationInformation));
                }
            }
            catch (Exception exception)
            {
                Logger.TraceError(exception, CommonResources.STE_LOG_FAILED_TO_DESERIALIZE_INSTALLATION_INFORMATION);
            }
        }
    }
}
