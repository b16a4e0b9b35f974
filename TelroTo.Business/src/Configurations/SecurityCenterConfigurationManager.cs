/*
 * Captures the installed product's database server, admin, web and legacy ports, main server
 * endpoint, passwords and version before an upgrade, then re-reads the same XML configuration
 * files afterwards and reports whether the values still match. The same instance filters, renames
 * and quotes installer options held in the inherited m_additionnalInformation dictionary according
 * to the target version. It can also write those options to a DPAPI-protected file, which the next
 * instance's constructor reads back and deletes. LoadCurrentConfiguration must run before
 * ValidateConfiguration, because the comparison uses the snapshot fields it fills. Without it, the
 * 5.4-and-later path fails on missing keys, while the older path accepts.
 */
namespace TelroTo.Business.Configurations
{
    using TelroTo.Common.Scc.InstalledFeatures;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;
    using TelroTo.Common;
    using TelroTo.Common.Constants;
    using TelroTo.Common.Exceptions;
    using TelroTo.Common.Exceptions.Faults;
    using TelroTo.Common.Helpers;
    using TelroTo.Common.Logging;
    using TelroTo.Business.Helpers;
    using TelroTo.Common.Resources;

    /// <summary>
    /// Records database, port and endpoint settings before an upgrade and compares them afterwards;
    /// also holds installer options that survive a service restart through an encrypted file on
    /// disk.
    /// </summary>
    public class SecurityCenterConfigurationManager : ConfigurationManager, ISecurityCenterConfigurationManager
    {
        /// <summary>
        /// Snapshot of the four keyed settings, keyed by the constants below. Only
        /// LoadCurrentConfiguration fills it, and both validation paths read it. A key can be
        /// present with a null value when its attribute was missing at capture time.
        /// </summary>
        private readonly IDictionary<string, string> _preUpgradeOptions;
        private readonly ILoggerHelper _logger;
        private readonly IRegistryManager _registryManager;
        private readonly IXmlManager _xmlManager;
        private readonly ISecurityCenterConfigurationFolderManager _securityCenterConfigurationFolderManager;

        private string _preUpgradeMainServerPassword;
        private string _preUpgradeServerAdminPassword;
        /// <summary>
        /// Captured only for Server and ClientServer; used as the expected admin port of a
        /// ClientServer after the upgrade.
        /// </summary>
        private string _preUpgradeDirectoryListeningPort;
        /// <summary>
        /// Null when the attribute was absent; the legacy-port check then falls back to the saved
        /// admin port.
        /// </summary>
        private string _preUpgradeLegacyPort;
        /// <summary>
        /// Decides in ValidateLegacyPort whether an expansion server expects the offset legacy port
        /// or the captured one.
        /// </summary>
        private Version _preUpgradeVersion;

        /// <summary>
        /// These texts, case included, become the keys of the returned "KEY=value" lines and are
        /// matched with the default case-sensitive dictionary comparer.
        /// </summary>
        private const String DATABASE_SERVER = "DATABASE_SERVER";
        private const string MAIN_SERVER_ENDPOINT = "MAINSERVER_ENDPOINT";
        private const String SERVERADMIN_PORT = "SERVERADMIN_PORT";
        private const String WEBSERVER_PORT = "WEBSERVER_Port";
        /// <summary>
        /// Used for every registry lookup of version and install folder. It matches a product name
        /// ending in a major.minor number, optionally followed by LTS, with surrounding whitespace
        /// allowed.
        /// </summary>
        private static readonly string SecurityCenterRegexPattern = @"^(\s)*Lantedor\S*\sSecurity\sCenter\s\d+\.\d+(\s)*(\s+LTS)?(\s)*$";

        public SecurityCenterConfigurationManager(IRegistryManager registryManager, IXmlManager xmlManager, ILogHelperFactory logHelperFactory, ISecurityCenterConfigurationFolderManager securityCenterConfigurationFolderManager)
        {
            _xmlManager = xmlManager;
            _securityCenterConfigurationFolderManager = securityCenterConfigurationFolderManager;
            _registryManager = registryManager;
            _logger = logHelperFactory.CreateLoggerHelper(nameof(SecurityCenterConfigurationManager));
            _preUpgradeOptions = new Dictionary<string, string>();
            // Reading the file also deletes it, so options persisted before a restart are picked
            // up by exactly one instance.
            LoadAdditionnalInformationFromDisk();
        }

        public IEnumerable<String> GetAdditionnalInformation(Version versionToInstall)
        {
            // output.Add throws ArgumentException when two stored keys map to the same output key,
            // such as a stored COLLECTPOLICY alongside COLLECT for a 5.7 target.
            var output = new Dictionary<string, string>();
            foreach (var kvp in m_additionnalInformation)
            {
                // Keys are compared with ordinal ==, so "collect" falls to the final branch and
                // passes through unquoted.
                if (kvp.Key == "COLLECT")
                {
                    var additionalKVP = this.GetCollectionPolicyAdditionalInformation(kvp, versionToInstall);
                    output.Add(additionalKVP.Key, additionalKVP.Value);
                }
                else if (kvp.Key == "SERVICEUSERNAME")
                {
                    var serviceUsernameKVP = this.GetServiceUsernameAdditionalInformation(kvp);
                    output.Add(serviceUsernameKVP.Key, serviceUsernameKVP.Value);
                }
                else if (kvp.Key == "SERVICEPASSWORD")
                {
                    // Passed through as stored, with no quoting, unlike COLLECT and
                    // ENABLE_GUS_INTEGRATION.
                    output.Add(kvp.Key, kvp.Value);
                }
                else if (kvp.Key == "ENABLE_GUS_INTEGRATION")
                {
                    var additionalKVP = this.GetEnableGusIntegrationAdditionalInformation(kvp, versionToInstall);
                    // A default pair has a null key, meaning the option does not apply to this
                    // target version and is left out.
                    if (!string.IsNullOrWhiteSpace(additionalKVP.Key))
                    {
                        output.Add(additionalKVP.Key, additionalKVP.Value);
                    }
                }
                else if (kvp.Key == "ALLOWSQLUPGRADE")
                {
                    var additionalKVP = this.GetAllowSqlServerExpressUpgradeInformation(kvp, versionToInstall);
                    if (!string.IsNullOrWhiteSpace(additionalKVP.Key))
                    {
                        output.Add(additionalKVP.Key, additionalKVP.Value);
                    }
                }
                else
                {
                    // Any unrecognised key, including ones read back from the persisted file, is
                    // forwarded unchanged.
                    output.Add(kvp.Key, kvp.Value);
                }
            }
            // Only key names are traced, so values such as SERVICEPASSWORD do not reach the log
            // here.
            _logger.TraceInformation(CommonResources.STE_LOG_RETURNING_SC_INSTALLER_OPTIONS, string.Join(", ", output.Keys));
            return GetFormattedAdditionnalInformation(output);
        }

        /// <summary>
        /// A missing or unparsable value counts as not allowed, so only a literal "true" (any case)
        /// enables the upgrade.
        /// </summary>
        public bool IsSqlServerExpressUpgradeAllowed()
        {
            if (!m_additionnalInformation.ContainsKey("ALLOWSQLUPGRADE"))
            {
                return false;
            }

            bool upgradeAllowed;
            if (!bool.TryParse(m_additionnalInformation["ALLOWSQLUPGRADE"], out upgradeAllowed))
            {
                return false;
            }

            return upgradeAllowed;
        }

        /// <summary>
        /// Must run before the upgrade; the validation methods compare against the values captured
        /// here.
        /// </summary>
        public IEnumerable<String> LoadCurrentConfiguration(SecurityCenterInstallationType configuration)
        {
            _logger.TraceInformation(CommonResources.STE_LOG_LOAD_CURRENT);

            // An exception stops capture at the step that threw; earlier fields keep their new
            // values, later ones keep whatever they held before, and the method still returns what
            // was captured.
            try
            {
                // Server and ClientServer keep the admin password and directory port;
                // ExpansionServer keeps the main server password instead.
                if (configuration == SecurityCenterInstallationType.Server || configuration == SecurityCenterInstallationType.ClientServer)
                {
                    _preUpgradeServerAdminPassword = GetLantedorServerPassword();
                    _preUpgradeDirectoryListeningPort = GetDirectoryListeningPort();
                }
                else if (configuration == SecurityCenterInstallationType.ExpansionServer)
                {
                    _preUpgradeMainServerPassword = GetMainServerPassword();
                }
                // Each getter reloads the XML file. If GetServerAdminPort throws, for example
                // because the file cannot be read, the web, endpoint, legacy and version captures
                // never run, and the 5.4 checks for those keys later fail as missing.
                // GetDefaultDatabaseServer never throws, so the database key is always set once
                // this line is reached.
                _preUpgradeOptions[DATABASE_SERVER] = GetDefaultDatabaseServer();
                _preUpgradeOptions[SERVERADMIN_PORT] = GetServerAdminPort();
                _preUpgradeOptions[WEBSERVER_PORT] = GetHttpPort();
                _preUpgradeOptions[MAIN_SERVER_ENDPOINT] = GetMainServerEndpoint();
                _preUpgradeLegacyPort = GetLegacyPort();
                // Read from the registry now, before the upgrade, whereas ValidateConfiguration
                // reads the version again afterwards.
                _preUpgradeVersion = _registryManager.GetProductVersionByProductNameRegex(SecurityCenterRegexPattern);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_UNABLE_TO_LOAD);
            }

            // A null value prints as "KEY=" because string concatenation treats null as empty;
            // ToList copies the lines, so later changes to the snapshot do not alter the result.
            return _preUpgradeOptions.Select(x => x.Key + "=" + x.Value).ToList();
        }

        /// <summary>
        /// Falls back to the Directory configuration when the LantedorServer file is unreadable or
        /// its attribute is blank.
        /// </summary>
        public string GetDefaultDatabaseServer()
        {
            try
            {
                var configurationPath = GetLantedorSecurityCenterLantedorServerConfigPath();
                // Only the first matching element is used; an element without the attribute, or
                // with a blank one, drops to the fallback just like a load failure.
                var lantedorServer = _xmlManager.Load(configurationPath).Descendants("lantedorServer").FirstOrDefault();
                if (lantedorServer != null)
                {
                    var attribute = lantedorServer.Attribute("defaultDatabaseServer");
                    if (!String.IsNullOrWhiteSpace(attribute?.Value))
                    {
                        return attribute.Value;
                    }
                }
            }
            catch (Exception) { }
            // Any exception above is swallowed on purpose so the fallback still runs.
            return GetDirectoryDatabaseServer();
        }

        /// <summary>
        /// Returns null when the element or attribute is missing, or when loading fails, which is
        /// logged. An empty Server attribute is returned as an empty string, whereas the caller
        /// above treats blank as absent.
        /// </summary>
        public string GetDirectoryDatabaseServer()
        {
            try
            {
                var configurationPath = GetLantedorSecurityCenterDirectoryConfigPath();
                var database = _xmlManager.Load(configurationPath).Descendants("Database").FirstOrDefault();
                if (database != null)
                {
                    var server = database.Attribute("Server");
                    if (server != null)
                    {
                        return server.Value;
                    }
                }
            }
            catch (Exception e)
            {
                _logger.TraceError(e, "Failed to get the Database Server from the Directory configuration file.");
            }
            return null;
        }

        /// <summary>
        /// The file is replaced whole on every call. If Encrypt or the write throws, the error is
        /// only logged and any earlier file is left as it was.
        /// </summary>
        public void PersistAdditionnalInformationOnDisk()
        {
            try
            {
                _logger.TraceDebug(CommonResources.STE_LOG_PERSISTING_ADDITIONNAL_INFO);
                // Each line is KEY=base64 value, protected for the current Windows user; the
                // loader splits on the first '=', and base64 never contains '=' except as padding
                // after it.
                string content = m_additionnalInformation.Aggregate("", (current, additionnalInformation) => current + ($"{additionnalInformation.Key}={Encrypt(additionnalInformation.Value)}\n"));
                if (m_additionnalInformation.Count > 0)
                {
                    // Drops the trailing newline so reading back yields no empty last line; an
                    // empty dictionary writes an empty file.
                    content = content.Substring(0, content.Length - 1);
                }
                // This path must stay identical to the one in LoadAdditionnalInformationFromDisk.
                // Protection uses CurrentUser scope, so only the same Windows account can
                // unprotect the file; other accounts get the reversed-string fallback in Decrypt.
                File.WriteAllText(Path.Combine(GlobalConstants.GetProgramDataFolderUpdaterService(), "additionnalInformation.txt"), content);
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_LOG_FAILED_PERSIST_ADDITIONNAL_INFORMATION);
            }
        }

        /// <summary>
        /// Clears before validating, so a rejected call leaves no options at all rather than the
        /// previous ones.
        /// </summary>
        public override void SetAdditionnalInformation(IDictionary<string, string> additionnalInformation)
        {
            m_additionnalInformation.Clear();
            // Enum.Parse inside can throw for an unknown feature name, leaving the options already
            // cleared.
            var configuration = GetInstalledConfiguration();

            if (!ValidateAdditionnalInformation(configuration, additionnalInformation))
            {
                // The message concerns the service username format, the only check in
                // ValidateAdditionnalInformation that can return false.
                throw new CustomException(CommonResources.STE_SERVICE_USERNAME_INVALID_FORMAT_EXCEPTION,
                    new CustomFault(CommonResources.STE_SERVICE_USERNAME_INVALID_FORMAT_EXCEPTION));
            }
        }

        public bool ValidateConfiguration()
        {
            try
            {
                _logger.TraceInformation(CommonResources.STE_LOG_BEGIN_SECURITY_CENTER_CONFIG);
                // Products from 5.4 on get the stricter per-field check that also covers the
                // legacy port.
                bool isTheUpgradeToApply = _registryManager.GetProductVersionByProductNameRegex(SecurityCenterRegexPattern) >= new Version(5, 4) ? ValidateSecurityCenterSuiteUpgrade() : ValidateSecurityCenterUpgrade();
                _logger.TraceInformation(CommonResources.STE_LOG_SC_CONFIG_VALIDATION_ENDED, isTheUpgradeToApply);
                return isTheUpgradeToApply;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "An error occurred while validating installation");
                return false;
            }
        }

        /// <summary>
        /// Copies only the COLLECT, ENABLE_GUS_INTEGRATION and ALLOWSQLUPGRADE keys; anything else
        /// passed in is ignored. With no installed configuration nothing is copied and the call
        /// still succeeds.
        /// </summary>
        internal bool ValidateAdditionnalInformation(SecurityCenterInstallationType configuration, IDictionary<string, string> additionnalInformation)
        {
            //Entry - When adding new additional informations, this is where we should we validate that they are provided if needed
            //or that they are matching some constraints
            if (configuration != SecurityCenterInstallationType.None)
            {
                // A failure returns before COLLECT, ENABLE_GUS_INTEGRATION or ALLOWSQLUPGRADE is
                // copied into m_additionnalInformation.
                if (!IsServiceUsernameAndPasswordValid(additionnalInformation, "SERVICEUSERNAME", "SERVICEPASSWORD"))
                {
                    return false;
                }
                if (additionnalInformation.ContainsKey("COLLECT"))
                {
                    _logger.TraceInformation($"Collection Policy found in additional information and will be set to {additionnalInformation["COLLECT"]}");
                    // The indexer overwrites, so repeated calls keep only the latest value for
                    // each of these keys.
                    m_additionnalInformation["COLLECT"] = additionnalInformation["COLLECT"];
                }
                if (additionnalInformation.ContainsKey("ENABLE_GUS_INTEGRATION"))
                {
                    _logger.TraceInformation($"Enable GUS integration found in additional information and will be set to {additionnalInformation["ENABLE_GUS_INTEGRATION"]}");
                    m_additionnalInformation["ENABLE_GUS_INTEGRATION"] = additionnalInformation["ENABLE_GUS_INTEGRATION"];
                }
                if (additionnalInformation.ContainsKey("ALLOWSQLUPGRADE"))
                {
                    _logger.TraceInformation($"Allow SQL Server Express Upgrade found in additional information and will be set to {additionnalInformation["ALLOWSQLUPGRADE"]}");
                    m_additionnalInformation["ALLOWSQLUPGRADE"] = additionnalInformation["ALLOWSQLUPGRADE"];
                }
            }
            return true;
        }

        /// <summary>
        /// Values that are not valid base64 or cannot be unprotected are read as reversed plain
        /// text, so older files written that way still load.
        /// </summary>
        private string Decrypt(string value)
        {
            try
            {
                // The null entropy and CurrentUser scope must match Encrypt, or Unprotect raises
                // CryptographicException and the fallback returns the reversed text instead. For
                // example, "seY" yields "Yes". Any other exception escapes to the constructor.
                var unprotectedBytes = ProtectedData.Unprotect(Convert.FromBase64String(value), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(unprotectedBytes);
            }
            catch (FormatException)
            {
                return ReverseString(value);
            }
            catch (CryptographicException)
            {
                return ReverseString(value);
            }
        }

        private string Encrypt(string value)
        {
            // A null value makes GetBytes throw ArgumentNullException;
            // PersistAdditionnalInformationOnDisk catches it.
            var protectedBytes = ProtectedData.Protect(Encoding.UTF8.GetBytes(value), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(protectedBytes);
        }

        private static string ReverseString(string value)
        {
            // Reverses char by char, so "abc" becomes "cba".
            var arrayValue = value.ToCharArray();
            Array.Reverse(arrayValue);
            return new string(arrayValue);
        }

        private string GetLantedorSecurityCenterDirectoryConfigPath()
        {
            // The install location is looked up in the registry on each call, so the path follows
            // the product's current location.
            return Path.Combine(_securityCenterConfigurationFolderManager.GetConfigurationFolderPath(GetLantedorSecurityCenterFolder()), "Directory.gconfig");
        }

        private string GetLantedorSecurityCenterLantedorServerConfigPath()
        {
            return Path.Combine(_securityCenterConfigurationFolderManager.GetConfigurationFolderPath(GetLantedorSecurityCenterFolder()), "LantedorServer.gconfig");
        }

        private string GetLantedorSecurityCenterFolder()
        {
            return _registryManager.GetProductInstalledLocationByProductNameRegex(SecurityCenterRegexPattern);
        }

        private string GetLantedorServerPassword()
        {
            // The null-conditional chain returns null when the element, its password child or the
            // attribute is missing. A failure to load the file is not caught here and propagates
            // to the caller.
            var elementInformation = _xmlManager.Load(GetLantedorSecurityCenterLantedorServerConfigPath()).Descendants("lantedorServer").FirstOrDefault();
            var passwordInformation = elementInformation?.Descendants("password").FirstOrDefault();
            var passwordValue = passwordInformation?.Attribute("password");
            return passwordValue?.Value;
        }

        private string GetHttpPort()
        {
            // Like the other getters, this reloads the file on every call. Callers catch load
            // failures differently: LoadCurrentConfiguration logs them, ValidateConfiguration
            // returns false, and GetDefaultDatabaseServer ignores them.
            var element = _xmlManager.Load(GetLantedorSecurityCenterLantedorServerConfigPath()).Descendants("lantedorServer").FirstOrDefault();
            return element?.Attribute("httpPort")?.Value;
        }

        private string GetLegacyPort()
        {
            // A null here makes ValidateLegacyPort fail with its "not obtained" warning, whatever
            // the installation type.
            var element = _xmlManager.Load(GetLantedorSecurityCenterLantedorServerConfigPath()).Descendants("lantedorServer").FirstOrDefault();
            var elementAttribute = element?.Attribute("legacyPort");
            return elementAttribute?.Value;
        }

        private string GetDirectoryListeningPort()
        {
            // Read from the Directory file rather than the server file, unlike the other port
            // getters.
            var element = _xmlManager.Load(GetLantedorSecurityCenterDirectoryConfigPath()).Descendants("Directory").FirstOrDefault();
            var elementAttribute = element?.Attribute("ListeningPort");
            return elementAttribute?.Value;
        }

        private SecurityCenterInstallationType GetInstalledConfiguration()
        {
            // A null feature means nothing is installed; any other string must match an enum
            // member name or Enum.Parse throws.
            var installedFeature = ScInstalledFeaturesHelper.GetServerType(_registryManager.GetProductInstalledLocationByProductNameRegex(SecurityCenterRegexPattern));
            return installedFeature == null
                ? SecurityCenterInstallationType.None
                : (SecurityCenterInstallationType)Enum.Parse(typeof(SecurityCenterInstallationType), installedFeature);
        }

        private string GetMainServerEndpoint()
        {
            // Reads the directory attribute of the first directoryInfo element; null when either
            // is absent.
            var element = _xmlManager.Load(GetLantedorSecurityCenterLantedorServerConfigPath()).Descendants("directoryInfo").FirstOrDefault();
            var elementAttribute = element?.Attribute("directory");
            return elementAttribute?.Value;
        }

        private string GetMainServerPassword()
        {
            // Same lookup as the server password, but under directoryInfo, which is the element
            // the expansion-server branch captures.
            var elementInformation = _xmlManager.Load(GetLantedorSecurityCenterLantedorServerConfigPath()).Descendants("directoryInfo").FirstOrDefault();
            var passwordInformation = elementInformation?.Descendants("password").FirstOrDefault();
            var passwordValue = passwordInformation?.Attribute("password");
            return passwordValue?.Value;
        }

        private string GetServerAdminPort()
        {
            // Its value also stands in for a missing legacy port in ValidateLegacyPort.
            var element = _xmlManager.Load(GetLantedorSecurityCenterLantedorServerConfigPath()).Descendants("lantedorServer").FirstOrDefault();
            return element?.Attribute("serverPort")?.Value;
        }

        private void LoadAdditionnalInformationFromDisk()
        {
            _logger.TraceInformation(CommonResources.STE_LOG_LOAD_ADDITIONNAL_INFO);
            var additionnalInformationFilePath = Path.Combine(GlobalConstants.GetProgramDataFolderUpdaterService(), "additionnalInformation.txt");
            // With no file, m_additionnalInformation keeps whatever the base class started it
            // with.
            if (!File.Exists(additionnalInformationFilePath))
            {
                return;
            }

            var additionnalInformationFileContent = File.ReadAllLines(additionnalInformationFilePath);
            // The file is deleted before parsing, so a malformed line that throws below still
            // leaves no file behind. An empty file gives zero lines and loads nothing.
            File.Delete(additionnalInformationFilePath);

            foreach (var additionnalInformation in additionnalInformationFileContent)
            {
                // A line without '=' gives index -1 and Substring throws, which escapes the
                // constructor.
                var separatorIndex = additionnalInformation.IndexOf('=');
                var key = additionnalInformation.Substring(0, separatorIndex);
                // Takes everything after the first '=', so values may themselves contain '='.
                var value = additionnalInformation.Substring(separatorIndex + 1, additionnalInformation.Length - separatorIndex - 1);
                // A key repeated on a later line overwrites the earlier value.
                m_additionnalInformation[key] = Decrypt(value);
            }
        }

        /// <summary>
        /// The pre-5.4 check compares four values as plain ordinal strings, so "8080" and "08080"
        /// differ, while null equals null. Passwords and the legacy port are not compared here.
        /// </summary>
        private bool ValidateSecurityCenterUpgrade()
        {
            // With nothing installed there is nothing to compare, so the upgrade is accepted.
            if (GetInstalledConfiguration() != SecurityCenterInstallationType.None)
            {
                // A key missing from the pre-upgrade snapshot is skipped here, unlike the 5.4 path
                // where it fails validation.
                if (_preUpgradeOptions.ContainsKey(DATABASE_SERVER) && _preUpgradeOptions[DATABASE_SERVER] != GetDefaultDatabaseServer() ||
                    _preUpgradeOptions.ContainsKey(SERVERADMIN_PORT) && _preUpgradeOptions[SERVERADMIN_PORT] != GetServerAdminPort() ||
                    _preUpgradeOptions.ContainsKey(WEBSERVER_PORT) && _preUpgradeOptions[WEBSERVER_PORT] != GetHttpPort() ||
                    _preUpgradeOptions.ContainsKey(MAIN_SERVER_ENDPOINT) && _preUpgradeOptions[MAIN_SERVER_ENDPOINT] != GetMainServerEndpoint())
                {
                    _logger.TraceWarning(CommonResources.STE_LOG_SC_CONFIG_NOT_PREDEVED);
                    return false;
                }
            }
            _logger.TraceInformation(CommonResources.STE_LOG_SC_CONFIGURATION_VALID);
            return true;
        }

        private bool ValidateSecurityCenterSuiteUpgrade()
        {
            // The type is read fresh from the registry, after the upgrade, and may differ from the
            // type used at capture time.
            var type = GetInstalledConfiguration();
            if (type == SecurityCenterInstallationType.None)
            {
                return true;
            }

            // All checks run, with no short-circuit, so each mismatch gets its own warning in the
            // log.
            bool isDatabaseServerValid = ValidateDatabaseServer();
            bool isServerAdminPortValid = ValidateServerAdminPort(type);
            bool isHttpPortValid = ValidateHttpPort();
            bool isMainServerEndpointValid = ValidateMainServerEndpoint(type);
            bool isLegacyPortValid = ValidateLegacyPort(type);

            // For example, matching database, web and endpoint values with a mismatched admin port
            // still returns false, after one warning for the port and one general warning.
            if (isDatabaseServerValid && isServerAdminPortValid && isHttpPortValid && isMainServerEndpointValid && isLegacyPortValid)
            {
                _logger.TraceInformation(CommonResources.STE_LOG_SC_CONFIG_VALID);
                return true;
            }

            {
                _logger.TraceWarning(CommonResources.STE_LOG_SC_CONFIG_UNEXPECTED_VALUES);
                return false;
            }

        }

        /// <summary>
        /// A null captured value equals a null current value and counts as valid.
        /// </summary>
        private bool ValidateDatabaseServer()
        {
            if (_preUpgradeOptions.ContainsKey(DATABASE_SERVER))
            {
                var previous = _preUpgradeOptions[DATABASE_SERVER];
                var current = GetDefaultDatabaseServer();
                var valid = previous == current;
                if (!valid)
                {
                    _logger.TraceWarning(string.Format(CommonResources.STE_LOG_SC_CONFIG_VALID_DATABASE, previous, current));
                }
                return valid;
            }
            _logger.TraceWarning(CommonResources.STE_LOG_SC_CONFIG_DATABASE_SERVER_MISSING);
            return false;
        }

        private bool ValidateServerAdminPort(SecurityCenterInstallationType type)
        {
            // The presence of the saved admin port gates this check, even though ClientServer
            // compares against the directory listening port instead. For example, a ClientServer
            // whose listening port 5500 was captured is valid only if serverPort is now 5500.
            if (_preUpgradeOptions.ContainsKey(SERVERADMIN_PORT))
            {
                var previous = string.Empty;
                var current = GetServerAdminPort();

                // For ClientServer the admin port after upgrade is expected to equal the directory
                // listening port captured before; for any other type the expected value stays
                // empty.
                if (type == SecurityCenterInstallationType.ClientServer)
                {
                    previous = _preUpgradeDirectoryListeningPort;
                }
                else if (type == SecurityCenterInstallationType.ExpansionServer)
                {
                    previous = _preUpgradeOptions[SERVERADMIN_PORT];
                }

                var valid = previous == current;
                if (!valid)
                {
                    _logger.TraceWarning(string.Format(CommonResources.STE_LOG_SC_SERVERADMIN_PORT, previous, current));
                }
                return valid;
            }
            _logger.TraceWarning(CommonResources.STE_LOG_SC_CONFIG_SERVER_ADMIN_PORT_MISSING);
            return false;
        }

        private bool ValidateHttpPort()
        {
            // For example, a captured httpPort of 80 and a current one of 8080 logs both values
            // and returns false.
            if (_preUpgradeOptions.ContainsKey(WEBSERVER_PORT))
            {
                var previous = _preUpgradeOptions[WEBSERVER_PORT];
                var current = GetHttpPort();
                var valid = previous == current;
                if (!valid)
                {
                    _logger.TraceWarning(string.Format(CommonResources.STE_LOG_SC_CONFIG_WEBSERVER_PORT, previous, current));
                }
                return valid;
            }
            _logger.TraceWarning(CommonResources.STE_LOG_SC_CONFIG_WEBSERVER_PORT_MISSING);
            return false;
        }

        private bool ValidateMainServerEndpoint(SecurityCenterInstallationType type)
        {
            if (_preUpgradeOptions.ContainsKey(MAIN_SERVER_ENDPOINT))
            {
                // For types other than ClientServer and ExpansionServer the expected value stays
                // an empty string, which a missing attribute (null) does not equal.
                var previous = string.Empty;
                // ClientServer is expected to have no main server endpoint after the upgrade.
                if (type == SecurityCenterInstallationType.ClientServer)
                {
                    previous = null;
                }
                else if (type == SecurityCenterInstallationType.ExpansionServer)
                {
                    previous = _preUpgradeOptions[MAIN_SERVER_ENDPOINT];
                }

                var current = GetMainServerEndpoint();
                var valid = previous == current;
                if (!valid)
                {
                    _logger.TraceWarning(string.Format(CommonResources.STE_LOG_SC_CONFIG_MAIN_SERVER_ENDPOINT, previous, current));
                }
                return valid;
            }
            _logger.TraceWarning(CommonResources.STE_LOG_SC_CONFIG_MAIN_SERVER_ENDPOINT_MISSING);
            return false;
        }
        /// <summary>
        /// Public, unlike the other checks. The saved admin port is required because it is the
        /// fallback whenever no legacy port was captured.
        /// </summary>
        public bool ValidateLegacyPort(SecurityCenterInstallationType type)
        {
            if (!_preUpgradeOptions.ContainsKey(SERVERADMIN_PORT))
            {
                _logger.TraceWarning(CommonResources.STE_LOG_SC_CONFIG_LEGACY_PORT_CANNOT_OBTAINED);
                return false;
            }

            var current = GetLegacyPort();
            if (string.IsNullOrEmpty(current))
            {
                _logger.TraceWarning(CommonResources.STE_LOG_SC_CONFIG_LEGACY_PORT_NOT_OBTAINED);
                return false;
            }

            // For types other than ClientServer and ExpansionServer the expected value stays
            // empty, and since current is non-empty the check fails.
            var previous = string.Empty;
            if (type == SecurityCenterInstallationType.ClientServer)
            {
                // For example, with no captured legacy port and a saved admin port of 5500, a
                // ClientServer expects legacyPort 5500.
                previous = _preUpgradeLegacyPort ?? _preUpgradeOptions[SERVERADMIN_PORT];
            }
            if (type == SecurityCenterInstallationType.ExpansionServer)
            {
                // Before 5.4 an expansion server's legacy port is one above the saved one: a saved
                // admin port of 5500 with no legacy port expects 5501. The parse runs first, so a
                // non-numeric value throws.
                var expansionLegacyPortOffset = int.Parse(_preUpgradeLegacyPort ?? _preUpgradeOptions[SERVERADMIN_PORT]) + 1;
                // From 5.4 on, the captured legacy port is expected as is, so when none was
                // captured the expected value is null and the non-empty current value fails.
                previous = _preUpgradeVersion < new Version(5, 4) ? expansionLegacyPortOffset.ToString() : _preUpgradeLegacyPort;
            }

            var valid = current == previous;
            if (!valid)
            {
                _logger.TraceWarning(string.Format(CommonResources.STE_LOG_SC_CONFIG_LEGACY_PORT, previous, current));
            }
            return valid;
        }

        private KeyValuePair<String, String> GetCollectionPolicyAdditionalInformation(KeyValuePair<String, String> kvp, Version versionToInstall)
        {
            // Values are wrapped in double quotes before being passed to the installer.
            string formatted = "\"" + kvp.Value + "\"";
            if (versionToInstall != null)
            {
                Version CollectionPolicyAdditionalInformationVersion567 = new Version(5, 7, 0, 0);
                if (versionToInstall >= CollectionPolicyAdditionalInformationVersion567)
                {
                    return new KeyValuePair<string, string>("COLLECTPOLICY", formatted);
                }
            }
            return new KeyValuePair<string, string>("COLLECT", formatted);
        }

        private KeyValuePair<String, String> GetEnableGusIntegrationAdditionalInformation(KeyValuePair<String, String> kvp, Version versionToInstall)
        {
            string formatted = "\"" + kvp.Value + "\"";
            // Four-part, like the COLLECT threshold, so a two-part 5.8 stays below it and the
            // option is dropped.
            Version GusIntegrationVersion = new Version(5, 8, 0, 0);
            if (versionToInstall != null && versionToInstall >= GusIntegrationVersion)
            {
                return new KeyValuePair<string, string>("GUS_INTEGRATION", formatted);
            }

            // A default pair has a null key, which GetAdditionnalInformation skips.
            return default;
        }

        private KeyValuePair<String, String> GetAllowSqlServerExpressUpgradeInformation(KeyValuePair<String, String> kvp, Version versionToInstall)
        {
            var SqlServerExpressUpgradeVersion = new Version(5, 10);
            if (versionToInstall == null || versionToInstall < SqlServerExpressUpgradeVersion)
            {
                return default;
            }

            bool upgradeAllowed;
            // For example, "True" with target 5.10 yields ALLOWSQLUPGRADE=1, while "false", "yes"
            // or null yield no entry.
            if (!bool.TryParse(kvp.Value, out upgradeAllowed) || !upgradeAllowed)
            {
                return default;
            }

            // Unlike COLLECT and ENABLE_GUS_INTEGRATION, the value here is a bare 1 with no
            // quotes.
            return new KeyValuePair<string, string>("ALLOWSQLUPGRADE", "1");
        }
    }
}
