using System;
using System.Collections.Generic;
using System.IO;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Serialization.SecurityCenter;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using SystemInformation = TelroTo.Business.Model.Serialization.SecurityCenter.SystemInformation;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Provides methods to save/obtain information about the current installed version of Security Center.
    /// </summary>
    public class SecurityCenterSystemInfoManager : ISecurityCenterSystemInfoManager, IDisposable
    {
        protected readonly IUpdaterServiceParameters _updaterServiceParameters;
        protected readonly ISerializationManager _systemInfoSerializationManager;
        protected readonly ISerializationManager _localizationSectionSerializationManager;
        protected readonly ILoggerHelper _logger;
        private readonly IDataObfuscator _dataObfuscator;
        private readonly IRegistryManager _registryManager;
        private readonly ISecurityCenterConfigurationFolderManager _securityCenterConfigurationFolderManager;
        private const string DefaultLanguageCultureName = "en";

        public SecurityCenterSystemInfoManager(IUpdaterServiceParameters updaterServiceParameters, ISerializationManager systemInfoSerializationManager,
            ISerializationManager localizationSectionSerializationManager, ILogHelperFactory logHelperFactory,
            IDataObfuscator dataObfuscator, IRegistryManager registryManager, ISecurityCenterConfigurationFolderManager securityCenterConfigurationFolderManager)
        {
            _updaterServiceParameters = updaterServiceParameters;
            _systemInfoSerializationManager = systemInfoSerializationManager;
            _localizationSectionSerializationManager = localizationSectionSerializationManager;
            _dataObfuscator = dataObfuscator;
            _registryManager = registryManager;
            _securityCenterConfigurationFolderManager = securityCenterConfigurationFolderManager;
            _logger = logHelperFactory.CreateLoggerHelper("SecurityCenterSystemInfoManager");

            // The handler keeps this instance reachable from the parameters object until Dispose
            // unsubscribes.
            _updaterServiceParameters.Change += UpdaterServiceParametersOnChange;
        }

        /// <summary>
        /// Occurs when security center information has changed.
        /// </summary>
        public event EventHandler SecurityCenterInformationChange;

        public void Dispose()
        {
            _updaterServiceParameters.Change -= UpdaterServiceParametersOnChange;
        }

        public void RefreshSecurityCenterInformation()
        {
            _logger.TraceDebug(CommonResources.STE_LOG_REFRESHING_SC_INFO);
            SetSystemInformation();
        }

        /// <summary>
        /// System id, its hash, the mode and the policy are always filled. The directory, version
        /// and language fields stay unset if any step in the try fails.
        /// </summary>
        public SecurityCenterInformation GetSecurityCenterInformation()
        {
            var systemId = _updaterServiceParameters.SystemIdInformation?.SystemId;
            var obfuscatedSystemId = _dataObfuscator.ObfuscateString(systemId);
            var collectionPolicy = _updaterServiceParameters.GetCollectionPolicy();

            var securityCenterInformation = new SecurityCenterInformation
            {
                SystemId = systemId,
                SystemIdHash = obfuscatedSystemId,
                SecurityCenterMode = _updaterServiceParameters.CurrentSecurityCenterMode,
                CollectionPolicy = collectionPolicy
            };

            try
            {
                var systemInformation = _systemInfoSerializationManager.DeserializeFromXml<SystemInformation>(GlobalConstants.GetSystemInfoFileLocation());
                securityCenterInformation.DirectoryName = systemInformation.Directory;
                securityCenterInformation.DirectoryId = systemInformation.DirectoryId;
                securityCenterInformation.DirectoryIdHash = _dataObfuscator.ObfuscateString(systemInformation.DirectoryId);
                // new Version throws on null or malformed text, so a bad version also drops the
                // language fields that follow.
                securityCenterInformation.DirectoryVersion = new Version(systemInformation.DirectoryVersion);
                securityCenterInformation.Version = new Version(systemInformation.Version);
                securityCenterInformation.SecurityCenterDefaultLanguage = GetSecurityCenterDefaultLanguage();
                securityCenterInformation.SecurityCenterLanguageInfo = GetSecurityCenterLanguageInfo(securityCenterInformation.SecurityCenterDefaultLanguage);
            }
            catch (Exception)
            {
                // Ignore
            }

            return securityCenterInformation;
        }


        /// <summary>
        /// Sets collection policy and system id from the system information file.
        /// </summary>
        public virtual void SetSystemInformation()
        {
            try
            {
                SetSystemId();
                SetCollectionPolicy();
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_REFRESH_SC_INFO);
            }
        }

        /// <summary>
        /// Sets collection policy from the system information file.
        /// </summary>
        public virtual void SetCollectionPolicy()
        {
            var collectionPolicyFromFile = GetCollectionPolicyFromFile();
            SetCollectionPolicy(collectionPolicyFromFile);
        }

        /// <summary>
        /// Sets system id from the system information file.
        /// </summary>
        public virtual void SetSystemId()
        {
            var fetchedSystemId = GetSystemIdFromFile();
            SetSystemId(fetchedSystemId);
        }

        /// <summary>
        /// Saves the security center system id given as parameter. 
        /// </summary>
        /// <param name="systemId">The system id given as parameter.</param>
        /// <param name="refreshTimeStamp">True if timestamp should be refreshed, false otherwise.</param>
        protected void SaveSystemId(string systemId, bool refreshTimeStamp)
        {
            _updaterServiceParameters.SaveSystemIdInformation(systemId, refreshTimeStamp);
        }

        /// <summary>
        /// Saves the security center collection policy id given as parameter. 
        /// </summary>
        /// <param name="collectionPolicy">The collection policy id given as parameter.</param>
        /// <param name="refreshTimeStamp">True if timestamp should be refreshed, false otherwise.</param>
        protected void SaveCollectionPolicy(CollectionPolicy collectionPolicy, bool refreshTimeStamp)
        {
            _updaterServiceParameters.SaveCollectionPolicy(collectionPolicy, refreshTimeStamp);
        }

        /// <summary>
        /// Gets the system information from the system information text file. 
        /// </summary>
        /// <returns>The system information.</returns>
        protected SystemInformation GetSystemInformationFromFile()
        {
            try
            {
                return _systemInfoSerializationManager.DeserializeFromXml<SystemInformation>(GlobalConstants.GetSystemInfoFileLocation());
            }
            catch (Exception)
            {
                _logger.TraceError(CommonResources.STE_LOG_COULD_NOT_GET_SYSTEM_INFO);
            }

            return null;
        }

        /// <summary>
        /// Gets the system id from the system information text file. 
        /// </summary>
        /// <returns>The system id.</returns>
        protected string GetSystemIdFromFile()
        {
            return GetSystemInformationFromFile()?.SystemId;
        }

        /// <summary>
        /// The policy from the file takes precedence, then the stored parameters. OptIn is used
        /// only if reading either throws.
        /// </summary>
        internal CollectionPolicy GetCollectionPolicyFromFile()
        {
            try
            {
                var systemInformation = GetSystemInformationFromFile();
                if (systemInformation?.CollectionPolicy.HasValue == true)
                {
                    return systemInformation.CollectionPolicy.Value;
                }

                return GetCollectionPolicyFromParameters();
            }
            catch (Exception)
            {
                _logger.TraceError(CommonResources.STE_LOG_COULD_NOT_GET_COLLECTION_POLICY);
                return CollectionPolicy.OptIn;
            }
        }

        /// <summary>
        /// If the file gives no id but one was stored before, the stored id is kept for up to 2
        /// days after its timestamp and then cleared. Either way the timestamp is not refreshed, so
        /// the 2-day window keeps counting from the last real read.
        /// </summary>
        protected void SetSystemId(string fetchedSystemId)
        {
            var systemId = "";

            // The argument is not used. Only the stored SystemIdInformation is checked.
            if (string.IsNullOrEmpty(fetchedSystemId) && !IsPreviousSystemIdNull(fetchedSystemId))
            {
                if (IsSystemIdExpired())
                {
                    _logger.TraceDebug(CommonResources.STE_LOG_SYSTEM_EXPIRED);
                    systemId = null;
                }
                else
                {
                    _logger.TraceDebug(CommonResources.STE_LOG_SYSTEM_EXPIRED_SYSTEM_ID_CONSERVED);
                    systemId = _updaterServiceParameters.SystemIdInformation.SystemId;
                }
                SaveSystemId(systemId, false);
            }
            else
            {
                systemId = fetchedSystemId;
                // Any non-empty id from the file, or an empty one with nothing stored before, is
                // saved with a fresh timestamp.
                SaveSystemId(systemId, true);
            }
        }

        protected void SetCollectionPolicy(CollectionPolicy collectionPolicy)
        {
            SaveCollectionPolicy(collectionPolicy, true);
        }

        protected bool IsPreviousSystemIdNull(string systemId)
        {
            return _updaterServiceParameters.SystemIdInformation == null ||
                string.IsNullOrEmpty(_updaterServiceParameters.SystemIdInformation.SystemId);
        }

        protected bool IsSystemIdExpired()
        {
            // Strictly more than 2 days: an id stamped 48 hours ago is still kept. The caller has
            // already checked that SystemIdInformation is not null.
            return (DateTime.UtcNow - _updaterServiceParameters.SystemIdInformation.Timestamp).TotalDays > 2d;
        }

        internal CollectionPolicy GetCollectionPolicyFromParameters()
        {
            var collectionPolicyInformation = _updaterServiceParameters.CollectionPolicyInformation;
            if (collectionPolicyInformation?.CollectionPolicy.HasValue == true)
            {
                return HandleUnknownCollectionPolicy(collectionPolicyInformation.CollectionPolicy.Value);
            }

            _logger.TraceInformation(CommonResources.STE_LOG_SET_DEFAULT_COLLECTION_POLICY, CollectionPolicy.OptIn);
            return CollectionPolicy.OptIn;
        }


        private string GetSecurityCenterDefaultLanguage()
        {
            var productRegexPattern = "^(\\s)*Lantedor\\S*\\sSecurity\\sCenter\\s\\d+\\.\\d+(\\s)*(\\s+LTS)?(\\s)*$";
            var securityCenterProductName = _registryManager.GetLatestProductNameByProductNameRegex(productRegexPattern);
            var securityCenterInstallationPath = _registryManager.GetProductInstalledLocationByProductName(securityCenterProductName);
            var securityCenterPathLanguageFile = Path.Combine(_securityCenterConfigurationFolderManager.GetConfigurationFolderPath(securityCenterInstallationPath),
                "Language.xml");

            if (!File.Exists(securityCenterPathLanguageFile))
            {
                return DefaultLanguageCultureName;
            }

            return GetCultureNameFromLanguageFile(securityCenterPathLanguageFile, DefaultLanguageCultureName);
        }

        /// <summary>
        /// Counts one entry per user profile that has a folder for this product. A user without a
        /// Language.xml, or with an unreadable one, counts under the default language. For example,
        /// two "fr" users and one without a file give {fr:2, en:1} when the default is "en".
        /// </summary>
        private Dictionary<string, int> GetSecurityCenterLanguageInfo(string defaultLanguage)
        {
            var languageAndQuantity = new Dictionary<string, int>();
            var appDataFolders = _registryManager.GetAllUsersAppDataFolder();
            var scProductFolderName = _registryManager.GetLatestProductNameByProductNameRegex("^(\\s)*Lantedor\\S*\\sSecurity\\sCenter\\s\\d+\\.\\d+(\\s)*(\\s+LTS)?(\\s)*$");

            foreach (var appDataFolder in appDataFolders)
            {
                var securityCenterUserFolder = Path.Combine(appDataFolder, scProductFolderName);

                if (Directory.Exists(securityCenterUserFolder))
                {
                    var securityCenterLanguageFile = Path.Combine(securityCenterUserFolder, "Language.xml");

                    var securityCenterLanguage = File.Exists(securityCenterLanguageFile)
                        ? GetCultureNameFromLanguageFile(securityCenterLanguageFile, defaultLanguage)
                        : defaultLanguage;

                    //Check if the language already exist in the dictionary
                    if (languageAndQuantity.ContainsKey(securityCenterLanguage))
                    {
                        //If exists, increment the security center language count for the specific language
                        languageAndQuantity[securityCenterLanguage]++;
                    }
                    else
                    {
                        //If not, create new dictionary item with one as the quantity
                        languageAndQuantity.Add(securityCenterLanguage, 1);
                    }
                }
            }

            return languageAndQuantity;
        }

        private string GetCultureNameFromLanguageFile(string securityCenterLanguageFile, string defaultLanguage)
        {
            var securityCenterLanguage = string.Empty;

            try
            {
                var languageSection = _localizationSectionSerializationManager.DeserializeFromXml<LocalizationSection>(securityCenterLanguageFile);
                securityCenterLanguage = languageSection?.CultureName;
            }
            catch (Exception e)
            {
                _logger.TraceWarning(e, string.Format(CommonResources.STE_LOG_CANNOT_DESERIALIZE_FILENAME_INTO_OBJECTNAME, securityCenterLanguageFile,
                    nameof(LocalizationSection)));
            }

            // A null or blank CultureName and a failed deserialization both fall back to the given
            // default.
            return !string.IsNullOrWhiteSpace(securityCenterLanguage) ? securityCenterLanguage : defaultLanguage;
        }

        /// <summary>
        /// Stored Unknown is mapped to OptIn, so callers never get Unknown from the parameters.
        /// </summary>
        private CollectionPolicy HandleUnknownCollectionPolicy(CollectionPolicy collectionPolicy)
        {
            _logger.TraceInformation(string.Format(CommonResources.STE_LOG_COLLECTION_POLICY_FOUND_IN_PARAMETERS, collectionPolicy));

            if (collectionPolicy == CollectionPolicy.Unknown)
            {
                _logger.TraceInformation(CommonResources.STE_LOG_COLLECTION_POLICY_UNKNOWN_FOUND_IN_PARAMETERS);
                return CollectionPolicy.OptIn;
            }

            return collectionPolicy;
        }


        private void UpdaterServiceParametersOnChange(object sender, EventArgs eventArgs)
        {
            SecurityCenterInformationChange?.Invoke(this, eventArgs);
        }
    }
}
