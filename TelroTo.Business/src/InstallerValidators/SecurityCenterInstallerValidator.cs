/*
 * Validates a server install on top of the base version check, which must add no failure before
 * anything else runs. For that case it reads a server-type string from the registry install
 * location, parses it into an installation type, and only for three of those types runs the port
 * check and the service check. Each check picks its targets by type: ports read from configuration
 * files in one folder, and service names with the database service resolved through the service
 * manager or the mode. Any exception becomes both error results, and whatever results were
 * gathered are logged after the try.
 */
using TelroTo.Common.Scc.InstalledFeatures;
using TelroTo.Business.Helpers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.AsyncResults;
using TelroTo.Business.Model.Items;
using TelroTo.Common;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TelroTo.Business.InstallerValidators
{
    /// <summary>
    /// Validates a server install; port and service checks apply only to the three installation
    /// types listed in Validate.
    /// </summary>
    public class SecurityCenterInstallerValidator : InstallerValidator
    {
        /// <summary>
        /// Used only to choose the default database service name when the service manager returns
        /// none.
        /// </summary>
        private readonly SecurityCenterMode _securityCenterMode;
        private readonly ISecurityCenterConfigurationFolderManager _securityCenterConfigurationFolderManager;
        public SecurityCenterInstallerValidator(IServiceManager serviceManager, IXmlManager xmlManager,
            IRegistryManager registryManager, GpackItem gpackItem, SecurityCenterMode securityCenterMode, ILogHelperFactory logHelperFactory, ISecurityCenterConfigurationFolderManager securityCenterConfigurationFolderManager)
            : base(serviceManager, xmlManager, registryManager, gpackItem, logHelperFactory)
        {
            _securityCenterMode = securityCenterMode;
            _securityCenterConfigurationFolderManager = securityCenterConfigurationFolderManager;
        }

        public override InstallationValidations Validate(string displayName)
        {
            var returnResults = base.Validate(displayName);

            Dictionary<int, bool> portCheckResults = null;
            Dictionary<string, bool> serviceCheckResult = null;
            // Start as true so types that skip checks report no port or service failure.
            bool portValidationResult = true;
            bool serviceValidationResult = true;
            try
            {
                // An earlier failure from the base check skips the registry lookups and both
                // checks entirely.
                if (returnResults.Validations.Count == 0)
                {
                    var productVersion= m_registryManager.GetProductVersionByProductName(displayName);
                    var scConfiguration = GetSecurityCenterConfiguration(productVersion);

                    // Any other type leaves both flags true and both dictionaries null, so nothing
                    // is added and nothing is logged.
                    if (scConfiguration == SecurityCenterInstallationType.AllSeparated || scConfiguration == SecurityCenterInstallationType.AllIntegrateWithRemoteDirectory || scConfiguration == SecurityCenterInstallationType.DirectorySeparate)
                    {
                        portValidationResult=ValidateListeningPorts(out portCheckResults, scConfiguration, displayName);
                        serviceValidationResult=ValidateServersRunningServices(out serviceCheckResult, scConfiguration);
                    }
                }
            }
            catch (Exception e)
            {
                // One exception marks both checks failed even if only one step threw, so the user
                // sees both errors. An out dictionary stays null when its method threw before
                // assigning it, which suppresses that log below.
                portValidationResult = false;
                serviceValidationResult = false;
                m_logger.TraceError(e, CommonResources.STE_LOG_ERROR_VALIDATION_INSTALLATION);
            }

            // Each failure becomes one Error entry with code 0, added after any entries the base
            // check produced.
            if (!portValidationResult) returnResults.Validations.Add(new InstallationValidationResult(CommonResources.STE_INSTALL_FAILED_TO_VALIDATE_PORTS, 0, InstallationValidationResult.MessageType.Error));
            if (portCheckResults != null) LogListeningPorts(portCheckResults, portValidationResult);

            if (!serviceValidationResult) returnResults.Validations.Add(new InstallationValidationResult(CommonResources.STE_INSTALL_FAILED_TO_START_LANTEDOR_SERVICE, 0, InstallationValidationResult.MessageType.Error));
            if (serviceCheckResult != null) LogRunningServices(serviceCheckResult, serviceValidationResult);

            return returnResults;
        }

        /// <summary>
        /// The version argument is not used; the type comes from the install location found by the
        /// display-name pattern.
        /// </summary>
        protected SecurityCenterInstallationType GetSecurityCenterConfiguration(Version version)
        {
            // Determine the security center server type.
            var securityCenterConfiguration = SecurityCenterInstallationType.AllMerged;
            // The pattern matches names made of optional spaces, "Lantedor" plus any non-space
            // characters, "Security Center", a major.minor version and an optional "LTS". The
            // first match's location decides the type, not the display name passed to Validate.
            var securityCenterServerType =ScInstalledFeaturesHelper.GetServerType(
                m_registryManager.GetProductInstalledLocationByProductNameRegex("^(\\s)*Lantedor\\S*\\sSecurity\\sCenter\\s\\d+\\.\\d+(\\s)*(\\s+LTS)?(\\s)*$"));

            // Empty or unparseable server types fall back to AllMerged, which skips port and
            // service checks.
            if (!string.IsNullOrEmpty(securityCenterServerType))
                Enum.TryParse(securityCenterServerType, out securityCenterConfiguration);

            return securityCenterConfiguration;
        }

        internal bool ValidateListeningPorts(out Dictionary<int, bool> portCheckResults, SecurityCenterInstallationType securityCenterInstallationType, string displayName)
        {
            // Each supported branch replaces this list, so it stays empty only on the throwing
            // path.
            var ports = new List<int>();
            var productInstalledLocation = m_registryManager.GetProductInstalledLocationByProductName(displayName);
            var configurationFolder = _securityCenterConfigurationFolderManager.GetConfigurationFolderPath(productInstalledLocation);
            // Both configuration files are expected in the same folder that the folder manager
            // derives from the install location of displayName.
            var serverConfigFilePath = Path.Combine(configurationFolder, "LantedorServer.gconfig");
            var directoryConfigFilePath = Path.Combine(configurationFolder, "Directory.gconfig");

            switch (securityCenterInstallationType)
            {
                case SecurityCenterInstallationType.AllSeparated:
                case SecurityCenterInstallationType.AllIntegrateWithRemoteDirectory:
                    ports = GetPorts(
                        new Dictionary<string, string>
                        {
                        {"configuration/lantedorServer/@serverPort", serverConfigFilePath},
                        {"configuration/Directory/@ListeningPort", directoryConfigFilePath},
                        {"configuration/lantedorServer/@httpPort", serverConfigFilePath}
                        }).ToList();

                    // Fixed port checked on top of the configured ones; if a config value equals
                    // it, the list holds a duplicate and the wait runs to its full timeout.
                    ports.Add(4592);
                    break;

                // This type checks only the server's two ports, not the directory listening port
                // or the fixed port.
                case SecurityCenterInstallationType.DirectorySeparate:
                    ports = GetPorts(
                        new Dictionary<string, string>
                        {
                            {"configuration/lantedorServer/@serverPort", serverConfigFilePath},
                            {"configuration/lantedorServer/@httpPort", serverConfigFilePath}
                        }).ToList();
                    break;

                // Reached only if a caller passes a type other than the three Validate filters
                // for.
                default:
                    throw new NotSupportedException(string.Format(CommonResources.STE_UNSUPPORTED_SERVER_CONFIGURATION_EXCEPTION, securityCenterInstallationType));
            }
            // Passes explicit values to the base wait. The result maps each port to its outcome,
            // and IsPortValidationSuccessful reduces that map to one flag.
            portCheckResults = GetListeningPorts(ports, 600, 10);
            return IsPortValidationSuccessful(portCheckResults);
        }

        /// <summary>
        /// Each service starts as false in the map, and ValidateRunningServices receives the same
        /// dictionary that is returned through the out parameter. If the database name equalled one
        /// of the fixed names, the initializer would throw on the duplicate key, and Validate would
        /// turn that into both failures.
        /// </summary>
        internal bool ValidateServersRunningServices(out Dictionary<string, bool> serviceCheckResult, SecurityCenterInstallationType securityCenterInstallationType)
        {
            switch (securityCenterInstallationType)
            {
                case SecurityCenterInstallationType.AllSeparated:
                case SecurityCenterInstallationType.AllIntegrateWithRemoteDirectory:
                    serviceCheckResult = new Dictionary<string, bool>
                    {
                        {"LantedorWatchdog", false},
                        {"LantedorServer", false},
                        {GetDatabaseServerName(_securityCenterMode), false}
                    };
                    break;

                case SecurityCenterInstallationType.DirectorySeparate:
                    serviceCheckResult = new Dictionary<string, bool>
                    {
                        {"LantedorWatchdog", false},
                        {"LantedorServer", false}
                    };
                    break;

                default:
                    // Unlike the port message, this one is not formatted with the type.
                    throw new NotSupportedException(CommonResources.STE_NO_SERVICE_TO_VALIDATE_SECURITY_CENTER_INSTALLATION_TYPE);
            }
            return ValidateRunningServices(serviceCheckResult);
        }

        /// <summary>
        /// Logs before and after resolving the name, so the trace shows which database service was
        /// checked.
        /// </summary>
        internal string GetDatabaseServerName(SecurityCenterMode securityCenterMode)
        {
            m_logger.TraceInformation(CommonResources.STE_LOG_DATABASE_SERVICE_MANAGER);
            var databaseServiceName = m_serviceManager.GetDatabaseServiceName();
            // The service manager's name wins; an empty one falls back to a default chosen by
            // mode.
            var serviceName = string.IsNullOrEmpty(databaseServiceName)
                ? GetDefaultDatabaseServerName(securityCenterMode)
                : databaseServiceName;
            m_logger.TraceInformation(string.Format(CommonResources.STE_LOG_VALIDATION_SERVICE_NAME_DATABASE, serviceName));

            return serviceName;
        }
        /// <summary>
        /// SqlExpressC maps to the SQLEXPRESSC instance service and every other mode to SQLEXPRESS,
        /// using SQL Server's MSSQL$&lt;instance&gt; naming for named instances.
        /// </summary>
        internal string GetDefaultDatabaseServerName(SecurityCenterMode securityCenterMode)
        {
            return securityCenterMode == SecurityCenterMode.SqlExpressC ? "MSSQL$SQLEXPRESSC" : "MSSQL$SQLEXPRESS";
        }
    }
}
